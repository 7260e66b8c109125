/*
 * Lists the active clients as checkable rows and collects the checked companies. The caller sets
 * DbContext, calls InitModel to load active client companies ordered by name, and reads
 * ReturnResult after the form closes. Until Accept runs, ReturnResult is an empty list.
 */
namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Microsoft.Practices.Prism.Mvvm;
    using WellaVo.Data;
    using WellaVo.Data.Models;

    /// <summary>
    /// The choice of clients that documents are made for and sent to: every active client,
    /// each with a check box. ReturnResult holds the checked ones once accepted, else none.
    /// </summary>
    public class SelectClientsFormViewModel : BindableBase
    {
        private ObservableCollection<SelectableClient> clients = new ObservableCollection<SelectableClient>();

        public WellaVoDbContext DbContext { get; set; }

        public ObservableCollection<SelectableClient> Clients
        {
            get
            {
                return this.clients;
            }

            set
            {
                // Assigning the same instance again raises no change notification.
                if (Equals(this.clients, value))
                {
                    return;
                }

                this.clients = value;
                this.OnPropertyChanged("Clients");
            }
        }

        public IEnumerable<Company> ReturnResult { get; private set; } = new List<Company>();

        public void InitModel()
        {
            // DbContext must be set before this call. Only companies that are both clients and
            // active are loaded.
            var companies = this.DbContext.Company.Where(x => x.IsClient && x.IsActive).OrderBy(x => x.Name).ToList();
            // A new collection replaces the old one and raises PropertyChanged for Clients, so
            // bound lists refresh.
            this.Clients = new ObservableCollection<SelectableClient>(companies.Select(x => new SelectableClient { Company = x }));
        }

        public void Accept()
        {
            // ToList fixes the selection at the moment of acceptance, so later check box changes
            // do not alter ReturnResult.
            this.ReturnResult = this.Clients.Where(x => x.IsSelected).Select(x => x.Company).ToList();
        }

        public class SelectableClient : BindableBase
        {
            private bool isSelected;

            public Company Company { get; set; }

            public bool IsSelected
            {
                get
                {
                    return this.isSelected;
                }

                set
                {
                    // Setting the same value again notifies nothing.
                    if (this.isSelected == value)
                    {
                        return;
                    }

                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
    }
}
