/*
 * Adds a header context menu, remembered group expansion and persisted layout to a RadGridView
 * through the attached IsEnabled property. Setting the property to true creates a HeaderMenu that
 * stores itself in the grid's Tag and hooks the grid's loading, loaded, unloaded and group-row
 * events. It also installs a context menu offering a group panel toggle and a column chooser
 * dialog. Expanded groups are tracked as hashes of their Key= segments and expanded again after
 * each data load. Grid settings go through PropertyStore, keyed by the enclosing RadPane or
 * BaseWindow: they load once before the first data load and save on unload, which re-arms the next
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using WellaVo.Infrastructure.Persistence;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure.GridViewHeader
{
    public class HeaderMenu
    {
        /// <summary>
        /// Only a change to true on a RadGridView has an effect; false is ignored and does not
        /// unhook anything.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof (bool), typeof (HeaderMenu), new PropertyMetadata(OnIsEnabledPropertyChanged));

        /// <summary>
        /// Stays null when the constructor gets a null grid; then no events are hooked and Attach
        /// does nothing.
        /// </summary>
        private readonly RadGridView grid;

        /// <summary>
        /// Set once settings are loaded so later DataLoading events skip reloading; cleared on
        /// unload so the next load of the same grid reads settings again.
        /// </summary>
        private bool gridLoaded;

        /// <summary>
        /// Holds GetHashKey values of the group rows the user has expanded, not names, and lives
        /// only in memory for this instance.
        /// </summary>
        public List<int> groupsName = new List<int>();

        public HeaderMenu(RadGridView grid)
        {
            if (grid == null)
            {
                return;
            }
            this.grid = grid;
            // Tag lets other code reach this instance from the grid; any previous Tag value is
            // overwritten.
            grid.Tag = this;

            grid.GroupRowIsExpandedChanged += OnGroupRowIsExpandedChanged;
            grid.DataLoaded += OnDataLoaded;
            grid.Unloaded += OnUnloadGrid;
            grid.DataLoading += new EventHandler<GridViewDataLoadingEventArgs>(OnDataLoading);
        }

        public static void SetIsEnabled(DependencyObject dependencyObject, bool enabled)
        {
            dependencyObject.SetValue(IsEnabledProperty, enabled);
        }

        public static bool GetIsEnabled(DependencyObject dependencyObject)
        {
            return (bool) dependencyObject.GetValue(IsEnabledProperty);
        }

        private static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var grid = dependencyObject as RadGridView;
            if (grid != null && ((bool) e.NewValue))
            {
                // Each change to true builds a new instance with its own event handlers and
                // context menu.
                var behavior = new HeaderMenu(grid);
                behavior.Attach();
            }
        }

        /// <summary>
        ///     Save Grid Settings when control is unloaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloadGrid(object sender, RoutedEventArgs e)
        {
            // Walks up the logical tree to the first RadPane or BaseWindow; if neither is found,
            // visual ancestors are tried, pane first.
            DependencyObject parent = LogicalTreeHelper.GetParent(grid);
            while (!(parent is RadPane || parent is BaseWindow || parent == null)) //going up till the main parent
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            if (parent == null)
            {
                parent = grid.GetVisualParent<RadPane>();
            }
            if (parent == null)
            {
                parent = grid.GetVisualParent<BaseWindow>();
            }

            if (parent == null)
            {
                return; //could not save settings. Unable to find username or resource group
            }

            // The parent's type name and that type's assembly name key the stored settings, so
            // LoadGridSettings has to resolve the same parent for a layout to come back.
            string windowName = parent.GetType().Name;
            var propStorage = new PropertyStore(parent.GetType().Assembly.GetName().Name);
            propStorage.SaveGrid(grid, windowName);
            gridLoaded = false;
        }

        private void Attach()
        {
            if (grid != null)
            {
                var menu = new RadContextMenu();
                // The menu takes the grid's theme so both share one look.
                StyleManager.SetTheme(menu, StyleManager.GetTheme(grid));
                menu.Opened += OnMenuOpened;
                menu.ItemClick += OnMenuItemClick;
                RadContextMenu.SetContextMenu(grid, menu);
            }
        }

        #region Context Menu Methods

        private void OnMenuOpened(object sender, RoutedEventArgs e)
        {
            var menu = (RadContextMenu) sender;
            // Only a right-click on a column header gets the menu, and the items are rebuilt each
            // time so the group panel label matches the current ShowGroupPanel state.
            if (menu.GetClickedElement<GridViewHeaderCell>() != null)
            {
                menu.Items.Clear();

                var item = new RadMenuItem();
                item.Header = grid.ShowGroupPanel
                    ? LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:HideGroupPanel")
                    : LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ShowGroupPanel");
                menu.Items.Add(item);

                var columnItem = new RadMenuItem
                {
                    Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddRemoveColumn")
                };
                menu.Items.Add(columnItem);
            }
            else
            {
                // A click anywhere else closes the menu at once.
                menu.IsOpen = false;
            }
        }

        public void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            string s = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddRemoveColumn");
            // Items are told apart by their localized header text, compared case-insensitively in
            // the current culture; any item other than the column item toggles the group panel.
            if (
                String.Compare(((RadMenuItem) e.Source).Header.ToString(), s,
                    StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                ShowColumnForm();
            }
            else
            {
                grid.ShowGroupPanel = !grid.ShowGroupPanel;
            }
        }

        private void ShowColumnForm()
        {
            // Both types are resolved by assembly-qualified name at run time and used through
            // dynamic, so members such as ViewModel and InitModel are bound only when this runs.
            dynamic formWindow = Activator.CreateInstance(Type.GetType("WellaVo.Infrastructure.GridColumnForm, WellaVo.Infrastructure"));
            dynamic viewModel = Activator.CreateInstance(Type.GetType("WellaVo.Infrastructure.GridColumnFormViewModel, WellaVo.Infrastructure"));
            // The dialog is owned by the first open application window and shown modally, blocking
            // until it closes.
            formWindow.Owner = Application.Current.Windows[0];
            formWindow.ViewModel = viewModel;
            formWindow.ViewModel.InitModel((RadGridView) grid);
            formWindow.ShowDialog();
        }

        #endregion

        #region GroupState

        private void OnDataLoaded(object sender, EventArgs e)
        {
            // Remembered keys with no matching group in the new data are skipped but kept for
            // later loads.
            foreach (int key in groupsName)
            {
                IGroup group = GetGroup(key);
                if (group != null)
                {
                    grid.ExpandGroup(group);
                }
            }
        }

        /// <summary>
        /// Depth-first search over each top-level group and its subgroups using an explicit stack;
        /// it returns the first group whose key equals hashKey, or null when the grid is not
        /// grouped or nothing matches.
        /// </summary>
        public IGroup GetGroup(long hashKey)
        {
            if (grid.Items.Groups == null)
            {
                return null;
            }
            var mystack = new Stack<IGroup>();
            IGroup resultGroup = null;

            for (int i = 0; i < grid.Items.Groups.Count; i++)
            {
                var group = grid.Items.Groups[i] as IGroup;
                mystack.Push(group);

                while (mystack.Count > 0)
                {
                    IGroup curGroup = mystack.Pop();
                    if (GetHashKey(curGroup) == hashKey)
                    {
                        return curGroup;
                    }

                    foreach (IGroup subGroup in curGroup.Subgroups)
                    {
                        mystack.Push(subGroup);
                    }
                }
            }
            return resultGroup;
        }

        private void OnGroupRowIsExpandedChanged(object sender, GroupRowEventArgs e)
        {
            // Groups whose text is empty are not tracked.
            if (!string.IsNullOrEmpty(e.Row.Group.ToString()))
            {
                int hashKey = GetHashKey(e.Row.Group);

                if (e.Row.IsExpanded && !groupsName.Contains(hashKey))
                {
                    groupsName.Add(hashKey);
                }
                else if (!e.Row.IsExpanded && groupsName.Contains(hashKey))
                {
                    // Collapsing a group forgets it and every nested subgroup, so nested groups
                    // are not expanded again after the next load.
                    RemoveBranch(e.Row.Group);
                }
            }
        }

        /// <summary>
        /// Builds a key from each substring running from Key= up to and including the next
        /// semicolon, then hashes their concatenation; for a text like Key=North; Count=3;
        /// Key=East; the hashed string is Key=North;Key=East;, so other parts of the group's text
        /// do not affect the key.
        /// </summary>
        private int GetHashKey(IGroup group)
        {
            string header = group.ToString();
            var sb = new System.Text.StringBuilder(string.Empty);
            const string subStr1 = "Key=";
            int from = header.IndexOf(subStr1);
            int to = 0;

            while (from != -1)
            {
                to = header.IndexOf(';', from);
                int countSkipped = to - from + 1;
                string subStr = header.Substring(from, countSkipped);
                sb.Append(subStr);

                // The search resumes from the semicolon just found, so each Key= segment is taken
                // once.
                from = header.IndexOf(subStr1, to);
            }
            return sb.ToString().GetHashCode();
        }

        private void RemoveBranch(IGroup group)
        {
            var myStack = new Stack<IGroup>();
            myStack.Push(group);

            while (myStack.Count > 0)
            {
                IGroup curGroup = myStack.Pop();
                int hashKey = GetHashKey(curGroup);

                if (groupsName.Contains(hashKey))
                {
                    groupsName.Remove(hashKey);
                }
                foreach (IGroup subGroup in curGroup.Subgroups)
                {
                    myStack.Push(subGroup);
                }
            }
        }

        #endregion

        #region DatAccess

        /// <summary>
        ///     Calls the Data Load Method to get the Grid Settings and apply
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnDataLoading(object sender, EventArgs args)
        {
            // Settings are applied only before the first data load after attach or after the last
            // unload.
            if (!gridLoaded)
            {
                LoadGridSettings();
                gridLoaded = true;
            }
        }

        private void LoadGridSettings()
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(grid);
            while (!(parent is RadPane || parent is BaseWindow || parent == null)) //going up till the main parent
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            if (parent == null)
            {
                // Falls back to visual ancestors when the logical tree holds no pane or window.
                parent = VisualTreeHelper.GetParent(grid);
                while (!(parent is RadPane || parent is BaseWindow || parent == null)) //going up till the main parent
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }
            // When this grid sits inside another RadGridView, the outer grid's logical ancestor
            // replaces any parent found above.
            var parentGrid = grid.GetVisualParent<RadGridView>();
            if (parentGrid != null)
            {
                parent = LogicalTreeHelper.GetParent(parentGrid);
                while (!(parent is RadPane || parent is BaseWindow || parent == null)) //going up till the main parent
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
            }

            if (parent == null)
            {
                return; //could not return settings. Unable to find username or resource group
            }

            string windowName = parent.GetType().Name;
            var propStorage = new PropertyStore(parent.GetType().Assembly.GetName().Name);
            propStorage.LoadGrid(grid, windowName);
        }


        /// <summary>
        ///     Fills the Context Menu for Row
        /// </summary>
        /// <param name="menu"></param>
        private void CreateRowMenu(RadContextMenu menu)
        {
            // Replaces all items with a single localized Print entry.
            menu.Items.Clear();

            var item = new RadMenuItem();
            item.Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Print");
            menu.Items.Add(item);
        }

        #endregion
    }
}
