/*
 * Bindable row that pairs a tag with one of its level strings. It also has an expand flag, and
 * SetItems loads on demand the items linked to that tag and level together with their count.
 * GetLevels splits a comma-separated level list into separate entries.
 */
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaVo.MasterData
{
    public class TagVM : BindableBase
    {
        private Tag tag;

        private string level;

        private int itemsCount;

        private List<Item> items;

        private bool isExpanded;

        /// <summary>
        /// Assigns through the property setters, so the tag and level raise change notifications as
        /// they are set.
        /// </summary>
        public TagVM(Tag tag, string level)
        {
            Tag = tag;
            Level = level;
        }

        public Tag Tag
        {
            get
            {
                return tag;
            }

            set
            {
                if (object.Equals(this.tag, value))
                {
                    return;
                }

                this.tag = value;
                OnPropertyChanged(() => Tag);
            }
        }

        public string Level
        {
            get
            {
                return level;
            }

            set
            {
                if (string.Equals(this.level, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.level = value;
                OnPropertyChanged(() => Level);
            }
        }

        public int ItemsCount
        {
            get
            {
                return itemsCount;
            }

            set
            {
                if (itemsCount == value)
                {
                    return;
                }

                itemsCount = value;
                OnPropertyChanged(() => ItemsCount);
            }
        }

        public List<Item> Items
        {
            get
            {
                return items;
            }

            set
            {
                if (object.Equals(this.items, value))
                {
                    return;
                }

                this.items = value;
                OnPropertyChanged(() => Items);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                if (this.isExpanded == value)
                {
                    return;
                }

                this.isExpanded = value;
                OnPropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Does nothing unless both a tag and a non-empty level are set. It keeps every TagLink
        /// that has an item, this tag and an equal level, without filtering by category, and then
        /// copies the count of the list into ItemsCount.
        /// </summary>
        public void SetItems(WellaVoDbContext context)
        {
            if (Tag == null || string.IsNullOrEmpty(Level))
            {
                return;
            }

            Items = context.TagLink.Where(x => x.ItemId.HasValue && x.TagId == Tag.Id && string.Compare(x.Level, Level) == 0).Select(x => x.Item).ToList();
            this.ItemsCount = Items.Count;            
        }

        /// <summary>
        /// Empty entries are dropped and the rest are not trimmed, so "A,,B" gives [A, B]. A null
        /// argument throws, because Split is called on it.
        /// </summary>
        public static List<string> GetLevels(string levels)
        {
            return levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList(); 
        }
    }
}
