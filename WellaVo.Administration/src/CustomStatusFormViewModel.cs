/*
 * Creates, modifies or deletes a single custom status and shows a localized header naming its
 * category. InitModel either builds a new status whose TypeId comes from the first parameter or
 * loads the existing one through DbContext.Find. Either way, it then picks the header from the
 * category number. SelectedColor reads and writes the entity's Colour string instead of keeping
 * its own value. SaveChanges adds or removes the entity before delegating to the base SaveChanges;
 * Modify takes no extra step because the entity came from the context.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;
using System.Windows.Media;
using WPFLocalizeExtension.Extensions;
using System;

namespace WellaVo.Administration
{
    [Export()]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CustomStatusFormViewModel : FormViewModelBase<CustomStatus>
    {
        private Color selectedColor;
        private string header;

        public Color SelectedColor
        {
            get
            {
                // The getter parses EditObject.Colour every time, so an empty or whitespace Colour
                // reads as black (0,0,0) and the selectedColor field is never read here.
                if (!string.IsNullOrWhiteSpace(EditObject.Colour))
                    return (Color)ColorConverter.ConvertFromString(EditObject.Colour);
                else
                    return Color.FromRgb(0, 0, 0);
            }
            set
            {
                // Compares against the parsed entity colour, not the field, so setting black while
                // Colour is empty is a no-op and Colour stays empty.
                if (SelectedColor == value) return;

                this.SetProperty(ref selectedColor, value);
                // Stores the colour's text form, e.g. #FF102030 for opaque RGB 16,32,48, which
                // ColorConverter parses back in the getter.
                EditObject.Colour = selectedColor.ToString();
            }
        }

        public string Header
        {
            get { return header; }
            set
            {
                if (string.Equals(header, value, StringComparison.Ordinal))
                    return;

                header = value;
                OnPropertyChanged(() => Header);
            }
        }

        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            if (DataAction == DataAction.New)
            {
                EditObject = new CustomStatus();
                // For New, Parameters[0] must be the category Id as a boxed int; the pane passes
                // the Id chosen in the category form.
                EditObject.TypeId = (int)Parameters[0];
                var category = CategoryEnums.GetCategoryById(EditObject.TypeId);
                SetHeader(category.No);
            }
            else
            {
                EditObject = DbContext.CustomStatus.Find(EditObjectId);
                SetHeader(EditObject.Type.No);
            }
        }

        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.CustomStatus.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.CustomStatus.Remove(EditObject);
                    break;
            }

            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Requires both Entity Framework validation of the entity and a false result from
            // DisableSave(false).
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }

        void SetHeader(int categoryNo)
        {
            // Category numbers matching none of the handled enum members fall to default and leave
            // Header unchanged.
            switch ((CustomStatusEnum)categoryNo)
            {
                case CustomStatusEnum.Unkown:
                    Header = string.Empty;
                    break;
                case CustomStatusEnum.Employee:
                    Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EmployeeStatus");
                    break;
                case CustomStatusEnum.Appointment:
                    Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AppointmentStatus");
                    break;
                default:
                    break;
            }
        }
    }
}
