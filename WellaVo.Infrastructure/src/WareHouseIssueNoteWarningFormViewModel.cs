/*
 * Dialog view model that shows the warning strings passed to it and records whether the user
 * confirmed. InitModel reads the messages from the first parameter and starts with DialogResult
 * false. SaveChanges sets DialogResult to true, and validation always passes.
 */
using WellaVo.Data.Models;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace WellaVo.Infrastructure
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class WareHouseIssueNoteWarningFormViewModel : FormViewModelBase<WarehouseGoodsNote>
    {
        private string _messages;

        public string Messages
        {
            get => _messages;
            set
            {
                if (string.Equals(_messages, value)) return;
                _messages = value;
                OnPropertyChanged(nameof(Messages));
            }
        }


        public override void InitModel()
        {
            IsDetail = true;
            this.DialogResult = false;

            // The first parameter must be a List<string>; any other type makes the cast throw.
            List<string> messages = (List<string>)Parameters[0];
            Messages = string.Empty;
            foreach (var message in messages)
            {
                // Joined with no separator, so "a" and "b" give "ab".
                Messages += message;
            }
        }

        public override void SaveChanges()
        {
            this.DialogResult = true;
        }

        protected override bool IsModelValid()
        {
            return true;
        }
    }
}
