/*
 * Shows the application's AppUser records from the Entity Framework context, except the "HCAgent"
 * row, and opens a UserForm dialog to add, edit or delete one. Afterwards it reselects the
 * affected user by Id. Unlike the Azure pane, the collection instance is kept across loads and
 * refreshed through MergeLeftToRight. Forms receive the record's Id rather than the object.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Infrastructure;
using WellaVo.Data.Models;

namespace WellaVo.Administration
{
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class UserPaneViewModel : PaneViewModelBase
	{
		AppUser selectedItem;
		ObservableCollection<AppUser> userList;
        string userName;

		[ImportingConstructor]
		public UserPaneViewModel()
		{
			this.AddCommand = new DelegateCommand(OnAddCommand);
			this.EditCommand = new DelegateCommand(OnEditCommand, () => selectedItem != null);
			// Delete is disabled for the row whose Name exactly equals the current database user
			// name.
			this.DeleteCommand = new DelegateCommand(OnDeleteCommand, () => selectedItem != null && selectedItem.Name != userName);
		}

		public ObservableCollection<AppUser> UserList
		{
			get => userList;
		    set
		    {
		        if (Equals(userList, value)) return;
		        SetProperty(ref userList, value, nameof(UserList));
		    }
		}

		public AppUser SelectedItem
		{
			get => selectedItem;
		    set
			{
				if (Equals(selectedItem, value))
					return;
				SetProperty(ref selectedItem, value, nameof(SelectedItem));
				((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
			}
		}

		protected override void LoadData(Data.Models.WellaVoDbContext db)
		{
			// The collection is created once and then reused, so bound views keep the same
			// instance.
			if(UserList == null)
            {
				UserList = new ObservableCollection<AppUser>();
            }
			var prev = SelectedItem?.Name;
            userName = db.GetUserName();
            // Load fills db.AppUser.Local, which holds every AppUser the context tracks, and that
            // set is what gets merged into UserList.
            db.AppUser.Where(x => string.Compare(x.Name, "HCAgent") != 0).Load();

			MergeLeftToRight(db.AppUser.Local, UserList);

			if (!string.IsNullOrWhiteSpace(prev) && UserList != null)
			{
				// Selection is restored by case-insensitive name; SingleOrDefault throws if two
				// names differ only in case.
				SelectedItem = UserList.SingleOrDefault(x => string.Compare(x.Name, prev, true) == 0);
			}
		}

		public override void ResetViewModel()
		{
			SelectedItem = null;
			UserList.Clear();
		}

		private void SelectRow(int id)
		{
			// When no row has this Id, as after a delete, SelectedItem becomes null.
			this.SelectedItem = this.UserList.SingleOrDefault(x => x.Id == id);
		}

		[CommandSecurity]
		void OnAddCommand()
		{
			var prevItem = this.SelectedItem;
            FormController<AppUser, UserForm> ctrl = new FormController<AppUser, UserForm>();
            ctrl.ShowDialog();
            LoadViewModel();
			if(selectedItem != null)
            {
				SelectRow(selectedItem.Id);
            }
		}

		[CommandSecurity]
		void OnEditCommand()
		{
			// The Id is saved before the dialog because the reload may replace the selected
			// object.
			var prev = SelectedItem.Id;
			FormController<AppUser, UserForm> ctrl = new FormController<AppUser, UserForm>(SelectedItem.Id, DataAction.Update);
			ctrl.ShowDialog();
			LoadViewModel();
			SelectRow(prev);
		}

		[CommandSecurity]
		void OnDeleteCommand()
		{
			var prev = SelectedItem.Id;
			FormController<AppUser, UserForm> ctrl = new FormController<AppUser, UserForm>(SelectedItem.Id, DataAction.Delete);
			ctrl.ShowDialog();
			LoadViewModel();
			SelectRow(prev);
		}
	}
}
