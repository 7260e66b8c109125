/*
 * Wraps a data-model Item for binding and keeps a separate, replaceable collection of its
 * warehouse-cell links. FilterLinksByWarehouseId fills that collection with a subset of
 * Item.WarehouseLinks. The setters raise change notifications only when the reference actually
 * changes.
 */
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace WellaVo.Infrastructure.ViewModels
{
    /// <summary>
    /// NotMapped tells Entity Framework to leave this type out of the model.
    /// </summary>
    [NotMapped]
    public class ItemVM : BindableBase
    {
        public ItemVM(Item item)
        {
            Item = item;
        }
        private Item _Item;
        public Item Item
        {
            get => _Item;
            set
            {
                if (Equals(_Item, value))
                {
                    return;
                }
                _Item = value;
                OnPropertyChanged(nameof(Item));
            }
        }

        private ObservableCollection<ItemWarehouseCellLink> _itemWarehouseLinks;
        public ObservableCollection<ItemWarehouseCellLink> ItemWarehouseLinks
        {
            get => _itemWarehouseLinks;
            set
            {
                if (Equals(_itemWarehouseLinks, value))
                {
                    return;
                }

                _itemWarehouseLinks = value;
                OnPropertyChanged(nameof(ItemWarehouseLinks));
            }
        }

        
        /// <summary>
        /// Raises a notification without replacing the collection, for callers that changed the
        /// existing collection or its items in place.
        /// </summary>
        public void PropertyChangeItemWarehouseLinks()
        {
            OnPropertyChanged(() => ItemWarehouseLinks);
        }

        public void FilterLinksByWarehouseId(int warehouseId)
        {
            if (Item != null)
            {
                // Links without a WarehouseCell are dropped. For example, with warehouseId 3 only
                // links whose cell has WarehouseId 3 are kept.
                List<ItemWarehouseCellLink> temp = Item.WarehouseLinks.Where(x => x.WarehouseCell != null && x.WarehouseCell.WarehouseId == warehouseId).ToList();
                ItemWarehouseLinks = new ObservableCollection<ItemWarehouseCellLink>(temp);
            }

            // Raised even when Item is null and nothing changed.
            OnPropertyChanged(() => ItemWarehouseLinks);
        }
    }
}
