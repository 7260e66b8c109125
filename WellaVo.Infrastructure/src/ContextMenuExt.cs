namespace WellaVo.Infrastructure
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Adds menu items to a text box's edit menu (cut, copy, paste, select all).
    /// </summary>
    public static class ContextMenuExt
    {
        /// <summary>
        /// Gives the text box contextMenu, or the edit menu when it is null, with the items added
        /// after a separator; onOpening runs each time the menu opens.
        /// </summary>
        public static void InjectIntoDefaultMenu(this TextBox textBox, ContextMenu contextMenu, Action<ContextMenu> onOpening, params MenuItem[] items)
        {
            if (contextMenu == null)
            {
                contextMenu = new ContextMenu();
                foreach (var command in new[] { ApplicationCommands.Cut, ApplicationCommands.Copy, ApplicationCommands.Paste, ApplicationCommands.SelectAll })
                {
                    contextMenu.Items.Add(new MenuItem { Command = command, CommandTarget = textBox });
                }
            }

            if (items.Length > 0)
            {
                contextMenu.Items.Add(new Separator());
                foreach (var item in items)
                {
                    contextMenu.Items.Add(item);
                }
            }

            textBox.ContextMenu = contextMenu;
            textBox.ContextMenuOpening += (s, e) => onOpening?.Invoke(textBox.ContextMenu);
        }
    }
}
