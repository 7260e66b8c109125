using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using System.Collections.ObjectModel;

namespace WellaVo
{
    /// <summary>
    /// Each resolution creates a new instance, so every open notifications form keeps its own list
    /// and dismiss command.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class NotificationsFormViewModel : FormViewModelBase<Notification>
    {
        public NotificationsFormViewModel()
        {
            DismissCommand = new DelegateCommand<Notification>(DismissExecute);
        }
      
       public string MessageText
        {
           get
           {
               return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Message", null, null);
           }
       } 
         
       public string DateText
       {
           get
           {
               return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Date", null, null);
           }
       }

        ObservableCollection<Notification> notificationList;
        public ObservableCollection<Notification> NotificationList
        {
            get
            {
                return notificationList;
            }
            set
            {
                if (Equals(notificationList, value))
                {
                    return;
                }
                this.SetProperty(ref notificationList, value);

            }
        }

        ICommand dismissCommand;
        public ICommand DismissCommand
        {
            get
            {
                return dismissCommand;
            }
            set
            {
                if (Equals(dismissCommand, value))
                {
                    return;
                }
                dismissCommand = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        /// Marks one notification read in a short-lived context, then reloads so the dismissed item
        /// leaves the list. Single throws if the id is no longer in the table.
        /// </summary>
        private void DismissExecute(Notification currentElement)
        {
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                // Loads the whole table so the lookup can run against Local; only IsRead of the
                // matched entity changes before saving.
                context.Notification.Load();
                Notification currentNotification = context.Notification.Local.Single(x => x.Id == currentElement.Id);
                currentNotification.IsRead = true;
                context.SaveChanges();
            }
            // Rebuilding the list replaces NotificationList with a new collection instead of
            // removing the item from the bound one.
            InitModel();
        }

        public override void InitModel()
        {
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                // Only unread rows are loaded, so Local holds just those notifications when it is
                // handed to the view.
                context.Notification.Where(x => x.IsRead == false).Load();
                // Local stays bound to the context after it is disposed at the end of the using
                // block; later loading through it is not possible.
                NotificationList= context.Notification.Local;
            }
        }

    }
}
