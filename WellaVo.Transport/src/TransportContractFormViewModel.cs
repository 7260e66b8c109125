/*
 * Backs the transport contract form: it loads or creates a contract, with its positions and their
 * parcels, through the shared DbContext and exposes them and their lookup lists for binding.
 * Positions is bound to the context's local ContractPosition set, so positions added, removed or
 * renumbered there show in the grid. The add, update and delete commands record the selected row
 * and the expanded grid rows, open a modal form for a position or a parcel, then reset Positions
 * and restore the selection, after which ExpandGridRows can reapply the expansion. Which kind of
 * row a command acts on depends on which of PositionSelectedItem and ParcelSelectedItem is set.
 * InitModel must run first, because it creates the commands that the selection setters notify, and
 * saving a new contract retries once with an advanced number from the number series.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using WPFLocalizeExtension.Extensions;
using Strings = WellaVo.Resources.Localization.Strings;
using Category = WellaVo.Data.Models.Category;
using WellaVo.Data.NumberSeries;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TransportContractFormViewModel : FormViewModelBase<Contract>
    {
        #region Fields

        /// <summary>
        /// Set by the position grid and read by every command to decide whether it acts on a
        /// position. A parcel row is treated separately, through selectedParcelItem.
        /// </summary>
        private ContractPosition selectedPositionItem;
        private Parcel selectedParcelItem;

        /// <summary>
        /// Backs the can-execute check of MoveRowCommand. It becomes true when either a position or
        /// a parcel is selected, and false when that selection is cleared.
        /// </summary>
        bool canMoveRows;

        /// <summary>
        /// Highest position number handed out so far. PopUpAddForm numbers a new position one above
        /// it. With 3 positions loaded, the next position gets No 4.
        /// </summary>
        private int lastPositionNumberUsed;
        private TransportTypeEnum lastButtonClicked = TransportTypeEnum.None;

        /// <summary>
        /// Both notification texts are read once, when the view model is created.
        /// CheckForMandatoryData adds them when the lists they refer to are empty.
        /// </summary>
        private string clientsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ClientsRequiredNotificationMessage");

        private string statusesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StatusesRequiredNotificationMessage");

        #endregion

        #region Properties

        public string TruckPlateNumberText { get; set; }
        public string TrailerPlateNumberText { get; set; }
        public string CompanyName { get; set; }
        public string Driver1Name { get; set; }
        public string Driver2Name { get; set; }

        public string TruckNo { get; set; }
        public string TrailerNo { get; set; }
        public string Driver1Text { get; set; }
        public string Driver2Text { get; set; }

        /// <summary>
        /// Grid row indices that were expanded before the last reset of Positions. They are filled
        /// by SetExpadedIndeces and read by ExpandGridRows.
        /// </summary>
        public List<int> ExpandedIndeces { get; set; }

        public string TransportContractHeader
        {
            get
            {
                string transportContract = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TransportContract");
                // With a contract loaded, the header reads as the localized label, a dash, then
                // the number and the short date split by a slash, for example "label - 42/"
                // followed by today's short date.
                return EditObject == null ? transportContract : string.Format("{0} - {1}/{2}", transportContract, EditObject.No, EditObject.Date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
            }
        }

        public string ClientContact => GetClientContact();

        private Company client;
        public Company Client
        {
            get { return client; }
            set
            {
                // The Equals guard stops a re-selection of the same company from clearing and
                // reloading the contact.
                if (Equals(client, value)) return;
                SetProperty(ref client, value, "Client");
                EditObject.Client = value;
                // The client contact is replaced with the new client's main contact, or cleared
                // when the selection is cleared or the client has none, so no contact of the
                // previous client stays.
                UpdateClientContactId();
                // ClientContact is computed from EditObject, so it has to be raised by hand after
                // the contact changes.
                OnPropertyChanged(() => ClientContact);
            }
        }

        private ObservableCollection<ContractPosition> positions;
        public ObservableCollection<ContractPosition> Positions
        {
            get { return positions; }
            set
            {
                if (Equals(positions, value)) return;
                SetProperty(ref positions, value, "Positions");
            }
        }

        public ObservableCollection<EmployeeDetail> Driver
        {
            get
            {
                // Every read reloads all employee details from the database into the local set
                // before returning that set.
                DbContext.EmployeeDetail.Load();
                return DbContext.EmployeeDetail.Local;
            }
        }

        public ObservableCollection<Company> Subhaulier
        {
            get
            {
                // The current company is excluded, and only companies flagged as subhauliers are
                // loaded and listed, though the local Company set holds every company.
                var own = DbContext.GetCurrentCompany();
                DbContext.Company.Where(x => x.Id != own.Id && x.IsSubhaulier).Load();
                return new ObservableCollection<Company>(DbContext.Company.Local.Where(x => x.Id != own.Id && x.IsSubhaulier));
            }
        }

        private ObservableCollection<VehicleDetail> truck;
        public ObservableCollection<VehicleDetail> Truck
        {
            get { return truck; }
            set
            {
                if (Equals(truck, value)) return;
                SetProperty(ref truck, value, "Truck");
            }
        }

        private ObservableCollection<VehicleDetail> trailer;
        public ObservableCollection<VehicleDetail> Trailer
        {
            get { return trailer; }
            set
            {
                if (Equals(trailer, value)) return;
                SetProperty(ref trailer, value, "Trailer");
            }
        }

        private ObservableCollection<Company> recipientCompany;
        public ObservableCollection<Company> RecipientCompany
        {
            get { return recipientCompany; }
            set
            {
                if (Equals(recipientCompany, value)) return;
                SetProperty(ref recipientCompany, value, "RecipientCompany");
            }
        }

        private ObservableCollection<Company> senderCompany;
        public ObservableCollection<Company> SenderCompany
        {
            get { return senderCompany; }
            set
            {
                if (Equals(senderCompany, value)) return;
                SetProperty(ref senderCompany, value, "SenderCompany");
            }
        }

        #endregion

        #region CommandProperties

        public DelegateCommand<RadGridView> AddRowCommand { get; set; }
        public DelegateCommand<RadGridView> UpdateRowCommand { get; set; }
        public DelegateCommand<RadGridView> DeleteRowCommand { get; set; }
        public DelegateCommand MoveRowCommand { get; set; }

        #endregion

        #region ModelProperties

        public ContractPosition PositionSelectedItem
        {
            get { return selectedPositionItem; }
            set
            {
                if (Equals(selectedPositionItem, value)) return;
                SetProperty(ref selectedPositionItem, value, "PositionSelectedItem");
                UpdateRowCommand.RaiseCanExecuteChanged();
                DeleteRowCommand.RaiseCanExecuteChanged();

                canMoveRows = value != null;
                MoveRowCommand.RaiseCanExecuteChanged();
            }
        }

        public int? SelectedTransportType => ParcelSelectedItem?.Transport?.TypeId;

        public Parcel ParcelSelectedItem
        {
            get { return selectedParcelItem; }
            set
            {
                if (Equals(selectedParcelItem, value)) return;
                SetProperty(ref selectedParcelItem, value, "ParcelSelectedItem");

                if (value != null)
                {
                    LoadTransportInfo(value.Transport);

                    if (value.Transport != null)
                    {
                        var category = CategoryEnums.GetCategoryById(value.Transport.TypeId);
                        lastButtonClicked = (TransportTypeEnum)(category?.No ?? 0);
                    }
                }

                canMoveRows = value != null;
                UpdateRowCommand.RaiseCanExecuteChanged();
                DeleteRowCommand.RaiseCanExecuteChanged();
                MoveRowCommand.RaiseCanExecuteChanged();

                OnPropertyChanged(() => ShowDetails);

                OnPropertyChanged(() => SelectedTransportType);
                OnPropertyChanged(() => ShowDetails);
            }
        }

        public bool ShowDetails => ParcelSelectedItem != null && ParcelSelectedItem.Transport != null;

        public ObservableCollection<Category> Statuses
        {
            get
            {
                // Only categories of type id 21 are loaded, but the returned Local collection also
                // holds any other categories this context has loaded elsewhere.
                DbContext.Category.Where(x => x.CategoryTypeId == 21).Load();
                return DbContext.Category.Local;
            }
        }

        /// <summary>
        /// Returns only what has already been loaded. InitModel loads every employee, so the list
        /// is filled once the form is initialised.
        /// </summary>
        public ObservableCollection<Employee> Employee => DbContext.Employee.Local;

        public ObservableCollection<Company> Companies
        {
            get
            {
                // Every read loads every company. The emptiness of this list is what
                // CheckForMandatoryData tests.
                DbContext.Company.Load();
                return DbContext.Company.Local;
            }
        }

        #endregion

        public override void InitModel()
        {
            #region Driver texts

            var driverText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Driver");

            Driver1Text = string.Format("{0}1", driverText);
            Driver2Text = string.Format("{0}2", driverText);

            #endregion

            // Only this contract's positions are loaded, ordered by No, so the bound Local set
            // starts in line order.
            DbContext.ContractPosition.Where(x => x.ContractId == EditObjectId).OrderBy(x => x.No).Load();
            Positions = DbContext.ContractPosition.Local;
            // The commands are created here, so the selection setters, which call
            // RaiseCanExecuteChanged on them, must not run before InitModel.
            AddRowCommand = new DelegateCommand<RadGridView>(OnAddCargoCommand);
            UpdateRowCommand = new DelegateCommand<RadGridView>(OnUpdateCargoCommand, CanExecuteUpdate);
            DeleteRowCommand = new DelegateCommand<RadGridView>(OnDeleteCargoCommand, CanDelete);
            MoveRowCommand = new DelegateCommand(OnMoveCargoCommand, () => canMoveRows);
            // The next new position number starts from the count of positions loaded when the
            // form opens, is raised with each position added and follows the renumbering after a
            // deletion.
            lastPositionNumberUsed = Positions.Count;

            DbContext.Employee.Load();
            DbContext.Company.Load();
            DbContext.CompanyContact.Load();

            if (DataAction == DataAction.New)
            {
                var currentUser = DbContext.GetUserName();
                // The creator is the one employee whose first and last names both appear in the
                // login name. SingleOrDefault throws if more than one employee matches, and the
                // creator stays unset if none does.
                var by = DbContext.Employee.Local.SingleOrDefault(x => currentUser.Contains(x.FirstName) && currentUser.Contains(x.LastName));
                EditObject = new Contract
                {
                    No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "TransportContract", true),
                    Date = DateTime.Today
                };
                if (by != null)
                {
                    EditObject.CreatorId = by.Id;
                    EditObject.Creator = by;
                }

                // Sender and recipient lists are set only for a new contract. Both point at the
                // same local Company set.
                SenderCompany = DbContext.Company.Local;
                RecipientCompany = DbContext.Company.Local;

            }
            else EditObject = DbContext.Contract.Single(x => x.Id == EditObjectId);

            // The backing field is set directly so that the Client setter's contact reset does not
            // run while an existing contract loads.
            client = EditObject.Client;
        }

        public override void CheckForMandatoryData()
        {
            // Each missing list adds its own message. Both can be added in one call.
            if (!Companies.Any()) NotificationMessages.Add(clientsRequiredNotificationMessage);
            if (!Statuses.Any()) NotificationMessages.Add(statusesRequiredNotificationMessage);
        }

        public bool CanDelete(RadGridView grid)
        {
            // A parcel cannot be deleted when it is the only one in its position.
            // OnDeleteCargoCommand repeats this check.
            if (ParcelSelectedItem != null)
                return ParcelSelectedItem.Position.Parcels.Count > 1;

            return PositionSelectedItem != null;
        }

        public void LoadTruckAndTrailer(int companyId)
        {
            // Vehicles without a plate number are never loaded. The two lists then split the
            // loaded vehicles by their vehicle category item.
            DbContext.VehicleDetail.Where(x => x.OwnerId == companyId && x.PlateNumber != null).Load();

            var truckCategoryId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.VehicleCategory, 1);
            var trailerCategoryId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.VehicleCategory, 2);

            // Both lists filter the whole local VehicleDetail set, so vehicles of companies loaded
            // in earlier calls stay in it. Only the owner filter on the load limits what is new.
            Truck = new ObservableCollection<VehicleDetail>(DbContext.VehicleDetail.Local.Where(x => x.CategoryId == truckCategoryId));
            Trailer = new ObservableCollection<VehicleDetail>(DbContext.VehicleDetail.Local.Where(x => x.CategoryId == trailerCategoryId));

        }

        public override void SaveChanges()
        {
            if (DataAction == DataAction.New)
            {
                var unique = false;
                var increaseNumber = false;

                // The contract is added before the loop, so a retry after a failed save reuses the
                // same tracked entity and changes only its number.
                DbContext.Contract.Add(EditObject);

                do
                {
                    try
                    {
                        // The first pass requests a number without advancing, and a pass after a
                        // failed save requests an advanced one. The loop repeats only while unique
                        // is true, which only the catch sets.
                        EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, increaseNumber, DbContext, "TransportContract", true);
                        base.SaveChanges();
                        unique = false;
                    }
                    catch
                    {
                        // The save failed, so the next attempt asks the number series to advance
                        // instead of reusing the same value. A second failure is rethrown.
                        if (increaseNumber)
                            throw;
                        increaseNumber = true;
                        unique = true;
                    }
                } while (unique);
            }
            else
            {
                if (DataAction == DataAction.Delete)
                    DbContext.Contract.Remove(EditObject);
                base.SaveChanges();
            }
        }

        public void ExpandGridRows(RadGridView grid)
        {
            // Runs after a rebind to re-expand rows that SetExpadedIndeces recorded. Only rows
            // currently in the grid's visual tree are matched, by their item index.
            if (ExpandedIndeces == null || grid == null) return;
            var rows = grid.ChildrenOfType<GridViewRow>();
            foreach (var row in rows)
            {
                var index = grid.ItemContainerGenerator.IndexFromContainer(row);
                if (ExpandedIndeces.Contains(index)) row.IsExpanded = true;
            }
        }

        public void MoveGridRow(string param)
        {
            // Moving acts only when exactly one kind of row is selected. With both set, or
            // neither, nothing moves.
            if (ParcelSelectedItem == null && PositionSelectedItem != null) ReorderPositions(param);
            else if (ParcelSelectedItem != null && PositionSelectedItem == null) ReorderParcels(param);
        }

        public void ReorderPositions(string param)
        {
            if (PositionSelectedItem == null) return;
            var lineNo = PositionSelectedItem.No;
            // Any text other than UP or DOWN, in any case, leaves lineNo unchanged. The swap then
            // finds the selected position itself and changes nothing.
            if (string.Compare("UP", param, StringComparison.OrdinalIgnoreCase) == 0) lineNo -= 1;
            else if (string.Compare("DOWN", param, StringComparison.OrdinalIgnoreCase) == 0) lineNo += 1;
            // Moving the first line up or the last line down falls outside 1..Count and is
            // ignored.
            if (lineNo < 1 || lineNo > Positions.Count) return;
            var target = DbContext.ContractPosition.Local.SingleOrDefault(x => x.No == lineNo && x.ContractId == EditObjectId);
            if (target == null) return;
            // The two numbers are swapped without a temporary. For selected No 3 moved UP, target
            // No 2 becomes 5, the selected line becomes 5 - 3 = 2, then the target becomes 5 - 2 =
            // 3.
            target.No += PositionSelectedItem.No;
            PositionSelectedItem.No = target.No - PositionSelectedItem.No;
            target.No -= PositionSelectedItem.No;
            // Only a change notification is raised here, and the collection is not reordered. Any
            // new order shown in the grid comes from sorting by No in the view.
            OnPropertyChanged(() => Positions);
        }
        [CommandSecurity]
        public void OnUpdateCargoCommand(RadGridView grid)
        {
            var cargoId = 0;
            // The selected row's kind and id are captured before the dialog, because resetting
            // Positions clears the grid selection.
            var selection = GetRowId(out cargoId);

            if (PopUpUpdateForm())
            {
                SetExpadedIndeces(grid);

                // Clearing first is needed because the setter ignores the same instance. Setting
                // it straight back to Local would raise no change, and the grid would not rebuild.
                Positions = null;
                Positions = DbContext.ContractPosition.Local;
            }
            else grid.Rebind();

            SelectRow(selection, cargoId);
        }

        protected override bool IsModelValid()
        {
            // Duplicate numbers throw an ArgumentException rather than returning false. The caller
            // of IsModelValid therefore sees an exception for a line-number clash.
            CheckLineNumbers(Positions);

            foreach (var position in positions)
            {
                CheckLineNumbers(position.Parcels);
            }

            // Only the contract entity is validated here. Positions and parcels are checked for
            // unique numbers but not validated as entities.
            var results = DbContext.Entry(EditObject).GetValidationResult();

            return results.IsValid;
        }

        /// <summary>
        /// Reads the No property by reflection and compares its string form, so numbers of any type
        /// can be checked. Lines numbered 1, 2, 2 throw at the third line, while an empty
        /// collection passes.
        /// </summary>
        private void CheckLineNumbers<T>(ObservableCollection<T> lines)
        {
            List<string> numbers = new List<string>();
            foreach (T line in lines)
            {
                Type type = line.GetType();
                PropertyInfo propertyInfo = type.GetProperty("No");

                var number = propertyInfo.GetValue(line, null).ToString();
                if (numbers.Contains(number))
                {
                    throw new ArgumentException(Strings.DuplicateLineNumber);
                }

                numbers.Add(number);
            }
        }

        private string GetCompanyContacts(int recordId)
        {
            if (recordId == 0) return string.Empty;
            var address = DbContext.CompanyAddress.SingleOrDefault(x => x.Id == recordId);
            if (address == null) return string.Empty;
            var country = DbContext.Country.SingleOrDefault(x => x.Id == address.CountryId);

            var contact = new StringBuilder(string.Empty);

            if (!string.IsNullOrWhiteSpace(address.Name))
            {
                contact.Append(address.Name);
                contact.Append(Environment.NewLine);
            }

            if (!string.IsNullOrWhiteSpace(address.Address))
            {
                contact.Append(address.Address);
                contact.Append(Environment.NewLine);
            }

            if (!string.IsNullOrWhiteSpace(address.City))
            {
                if (!string.IsNullOrWhiteSpace(address.Zipcode))
                {
                    contact.Append(address.Zipcode);
                    contact.Append(" ");
                }

                contact.Append(address.City);
                contact.Append(Environment.NewLine);
            }

            if (!string.IsNullOrWhiteSpace(country.Name))
                contact.Append(country.Name);

            return contact.ToString();
        }

        private Selection GetRowId(out int id)
        {
            // The selection is classed by which of the two items is set. Both set, or neither,
            // yield None with id -1, which SelectRow ignores.
            if (ParcelSelectedItem == null && PositionSelectedItem != null)
            {
                id = PositionSelectedItem.Id;
                return Selection.Position;
            }
            if (ParcelSelectedItem != null && PositionSelectedItem == null)
            {
                id = ParcelSelectedItem.Id;
                return Selection.Parcel;
            }
            id = -1;
            return Selection.None;
        }

        private void SelectRow(Selection selection, int id)
        {
            if (id < 0 || selection == Selection.None) return;
            if (selection == Selection.Position)
            {
                // The row is read again by id, so the selected item is the instance tracked by
                // this context. The extra notification makes the grid reselect it even if the
                // setter saw no change.
                PositionSelectedItem = DbContext.ContractPosition.SingleOrDefault(x => x.Id == id);
                OnPropertyChanged(() => PositionSelectedItem);
                return;
            }
            ParcelSelectedItem = DbContext.Parcel.SingleOrDefault(x => x.Id == id);
            OnPropertyChanged(() => ParcelSelectedItem);
        }
        [CommandSecurity]
        private void OnDeleteCargoCommand(RadGridView grid)
        {
            // A position's last parcel is never deleted. The same rule disables the command
            // through CanDelete.
            if (ParcelSelectedItem?.Position.Parcels.Count == 1)
                return;
            // A qty of -1 marks a position deletion. For a parcel it holds that parcel's cargo
            // quantity, so the quantity can be moved to another parcel.
            var qty = decimal.MinusOne;
            var position = PositionSelectedItem;

            if (position == null)
            {
                position = ParcelSelectedItem.Position;
                qty = ParcelSelectedItem.CargoQty;
            }

            if (!PopUpDeleteForm()) return;

            // After a position is deleted, all positions are renumbered from 1. After a parcel is
            // deleted, its position's parcels are renumbered and the last parcel in the collection
            // receives the deleted quantity. For parcels of 10, 5 and 3, deleting the 5 leaves 10
            // and 8.
            if (qty < decimal.Zero) ReorderPositionNumbers();
            else
            {
                ReorderParcelsNumbers(position);
                position.Parcels[position.Parcels.Count - 1].CargoQty += qty;
            }

            SetExpadedIndeces(grid);

            Positions = null;
            Positions = DbContext.ContractPosition.Local;
        }

        private void SetExpadedIndeces(RadGridView grid)
        {
            // A new list replaces the old one on each call, so only rows expanded at this moment
            // are restored later.
            ExpandedIndeces = new List<int>();
            var rows = grid.ChildrenOfType<GridViewRow>();

            foreach (var row in rows)
            {
                var index = grid.ItemContainerGenerator.IndexFromContainer(row);
                if (row != null && row.IsExpanded) ExpandedIndeces.Add(index);
            }
        }

        private bool CanExecuteUpdate(RadGridView grid)
        {
            // The update command is enabled when either kind of row is selected. Which form opens
            // is decided in PopUpUpdateForm.
            return ParcelSelectedItem != null || PositionSelectedItem != null;
        }
        [CommandSecurity]
        private void OnAddCargoCommand(RadGridView grid)
        {
            var cargoId = 0;
            var selection = GetRowId(out cargoId);

            // Positions is reset only when the dialog is confirmed. The earlier selection is
            // restored in both cases.
            if (PopUpAddForm())
            {
                SetExpadedIndeces(grid);

                Positions = null;
                Positions = DbContext.ContractPosition.Local;
            }

            SelectRow(selection, cargoId);
        }

        private int GetAddress(int companyId)
        {
            var address = DbContext.CompanyAddress.SingleOrDefault(x => x.CompanyId == companyId && x.IsPrimaryAddress && x.ThruDate == null);

            if (address != null) return address.Id;

            return 0;
        }

        private void ReorderPositionNumbers()
        {
            // Numbers follow the order of the collection. Positions 1, 3 and 4 become 1, 2 and 3,
            // and the counter becomes 3, so the next new position is 4.
            for (int i = 0; i < Positions.Count; i++)
            {
                var position = Positions[i];
                position.No = i + 1;
            }
            lastPositionNumberUsed = Positions.Count;
        }

        private void ReorderParcelsNumbers(ContractPosition position)
        {
            // Parcels are numbered 1..n in their current collection order, whatever numbers they
            // had before.
            for (int i = 0; i < position.Parcels.Count; i++)
            {
                var parcel = position.Parcels[i];
                parcel.No = i + 1;
            }
        }
        [CommandSecurity]
        private void OnMoveCargoCommand()
        {
        }

        private void ReorderParcels(string param)
        {
            if (ParcelSelectedItem == null) return;
            var lineNo = ParcelSelectedItem.No;
            if (string.Compare("UP", param, StringComparison.OrdinalIgnoreCase) == 0) lineNo -= 1;
            else if (string.Compare("DOWN", param, StringComparison.OrdinalIgnoreCase) == 0) lineNo += 1;
            // Parcels use the same arithmetic swap as positions, bounded by the parcel count of
            // the selected parcel's own position.
            if (lineNo < 1 || lineNo > ParcelSelectedItem.Position.Parcels.Count) return;
            var target = ParcelSelectedItem.Position.Parcels.SingleOrDefault(x => x.No == lineNo);
            if (target == null) return;
            target.No += ParcelSelectedItem.No;
            ParcelSelectedItem.No = target.No - ParcelSelectedItem.No;
            target.No -= ParcelSelectedItem.No;
            // A new collection sorted by No replaces the parcels, so the child rows show the
            // swapped order.
            ParcelSelectedItem.Position.Parcels = new ObservableCollection<Parcel>(ParcelSelectedItem.Position.Parcels.OrderBy(x => x.No));
        }

        private bool PopUpAddForm()
        {
            // A new position is created when a position is selected or nothing is selected. Only a
            // selected parcel leads to a new parcel.
            if (PositionSelectedItem != null && ParcelSelectedItem == null || PositionSelectedItem == null && ParcelSelectedItem == null)
            {
                var position = new ContractPosition
                {
                    ContractId = EditObjectId,
                    Contract = EditObject,
                    No = lastPositionNumberUsed + 1,
                    Parcels = new ObservableCollection<Parcel>()
                };

                // The position joins Positions and the context only after the form is confirmed,
                // and only then does the number counter advance.
                if (new FormController<ContractPosition, ContractPositionForm>(position, DataAction.New, DbContext).ShowDialog())
                {
                    Positions.Add(position);
                    DbContext.ContractPosition.Add(position);
                    lastPositionNumberUsed++;
                    return true;
                }
                // If the form attached the position to the context but was cancelled, it is
                // detached here so that the position is not saved.
                if (DbContext.ContractPosition.Local.Contains(position)) DbContext.ContractPosition.Local.Remove(position);
                return false;
            }
            // A new parcel takes the next number after the highest one in its position. With
            // parcels 1, 2 and 3 it gets 4, whatever order the collection holds.
            var parcelNo = ParcelSelectedItem.Position.Parcels.OrderByDescending(x => x.No).FirstOrDefault().No;
            var positionId = ParcelSelectedItem.PositionId;
            var parcel = new Parcel
            {
                No = parcelNo + 1,
                PositionId = positionId,
                Position = ParcelSelectedItem.Position
            };
            // The parcel is not added to any collection here. Its result depends only on what the
            // parcel form does with the shared context.
            return new FormController<Parcel, ParcelForm>(parcel, DataAction.New, DbContext).ShowDialog();
        }

        private bool PopUpUpdateForm()
        {
            // The position form gets the contract id as an extra argument, and the parcel form
            // does not. The same split is used for deletion.
            if (PositionSelectedItem != null && ParcelSelectedItem == null) return new FormController<ContractPosition, ContractPositionForm>(PositionSelectedItem, DataAction.Update, DbContext, EditObjectId).ShowDialog();
            return new FormController<Parcel, ParcelForm>(ParcelSelectedItem, DataAction.Update, DbContext).ShowDialog();
        }

        private bool PopUpDeleteForm()
        {
            if (PositionSelectedItem != null && ParcelSelectedItem == null) return new FormController<ContractPosition, ContractPositionForm>(PositionSelectedItem, DataAction.Delete, DbContext, EditObjectId).ShowDialog();
            return new FormController<Parcel, ParcelForm>(ParcelSelectedItem, DataAction.Delete, DbContext).ShowDialog();
        }

        private void UpdateClientContactId()
        {
            // Picks the client's one main contact from the local set, which InitModel loads fully.
            // With no client, or no main contact, the result is null and the id becomes 0.
            var contact = DbContext.CompanyContact.Local.SingleOrDefault(x => EditObject.Client != null && x.CompanyId == EditObject.Client.Id && x.IsMainContact == true);
            EditObject.ClientContact = contact;
            EditObject.ClientContactId = contact == null ? 0 : contact.Id;
        }

        private string GetClientContact()
        {
            // The text is the contact's name, followed by phone, email and website, each on its
            // own line. Blank values are skipped.
            if (EditObject == null || EditObject.ClientContact == null) return string.Empty;
            var contact = EditObject.ClientContact;
            var sb = new StringBuilder(contact.Name);
            if (!string.IsNullOrWhiteSpace(contact.Phone))
            {
                sb.Append(Environment.NewLine);
                sb.Append(contact.Phone);
            }
            if (!string.IsNullOrWhiteSpace(contact.Email))
            {
                sb.Append(Environment.NewLine);
                sb.Append(contact.Email);
            }
            if (!string.IsNullOrWhiteSpace(contact.Website))
            {
                sb.Append(Environment.NewLine);
                sb.Append(contact.Website);
            }
            return sb.ToString();
        }

        private void LoadTransportInfo(Data.Models.Transport transport)
        {
            if (transport == null) return;

            if (transport.TruckId.HasValue)
            {
                // The vehicle is loaded by id before the local lookup, so vehicles not yet in the
                // context are found. The text is shown as the vehicle code and plate number joined
                // by a slash.
                DbContext.VehicleDetail.Where(x => x.Id == transport.TruckId).Load();
                var truck = DbContext.VehicleDetail.Local.FirstOrDefault(x => x.Id == transport.TruckId);
                TruckPlateNumberText = string.Format("{0}/{1}", truck.Code, truck.PlateNumber);
            }

            if (transport.TrailerId.HasValue)
            {
                DbContext.VehicleDetail.Where(x => x.Id == transport.TrailerId).Load();
                var trailer = DbContext.VehicleDetail.Local.FirstOrDefault(x => x.Id == transport.TrailerId);
                TrailerPlateNumberText = string.Format("{0}/{1}", trailer.Code, trailer.PlateNumber);
            }

            // Names are only set when the related entity is present. Otherwise the text from the
            // previously selected parcel stays.
            if (transport.Company != null) CompanyName = transport.Company.Name;
            if (transport.Driver1 != null) Driver1Name = string.Format("{0} {1}", transport.Driver1.FirstName, transport.Driver1.LastName);
            if (transport.Driver2 != null) Driver2Name = string.Format("{0} {1}", transport.Driver2.FirstName, transport.Driver2.LastName);

            TruckNo = transport.TruckNo;
            TrailerNo = transport.TrailerNo;
            OnPropertyChanged(() => TruckPlateNumberText);
            OnPropertyChanged(() => TrailerPlateNumberText);
            OnPropertyChanged(() => CompanyName);
            OnPropertyChanged(() => Driver1Name);
            OnPropertyChanged(() => Driver2Name);
        }

        /// <summary>
        /// The kind of grid row that was selected when a command started. SelectRow uses it to
        /// choose which set to read the id from.
        /// </summary>
        public enum Selection
        {
            None,
            Position,
            Parcel
        }
    }
}
