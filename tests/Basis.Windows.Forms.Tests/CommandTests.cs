/*
 * Tests that commands map onto WinForms ToolStrip items. Nested commands become drop-down items of
 * their parent's menu item, and inserts, removals and clears in a command collection are mirrored
 * in the drop-down or context menu. Running a command in code and clicking its item both raise
 * Executed. A hidden sub-command keeps its own visibility while its menu is closed.
 */
using System.Windows.Forms;
using Basis.Windows.Forms.Commands;
using Xunit;

namespace Basis.Windows.Forms.Tests
{
    public class CommandTests
    {
        [Fact]
        public void NestedCommandsShowAsToolStripItemsAndExecute()
        {
            var export = new CommandButton("Export", "Export");
            var pdf = new CommandButton("PDF", "PDF");
            export.Commands.Add(pdf);
            var commands = new CommandCollection();
            commands.Add(new CommandButton("Search", "Search", Keys.Control | Keys.F));
            commands.Add(new CommandSeparator("Sep"));
            commands.Add(export);

            var strip = new ToolStrip();
            foreach (CommandBase command in commands)
                strip.Items.Add(command.ToolStripItem);

            Assert.Equal(new[] { "Search", "Sep", "Export" }, new[] { strip.Items[0].Name, strip.Items[1].Name, strip.Items[2].Name });
            Assert.Same(pdf.ToolStripItem, ((ToolStripMenuItem)strip.Items[2]).DropDownItems[0]);
            // Find also searches nested collections, while the indexer looks only at top-level
            // keys, so "PDF" is found by one and gives null from the other.
            Assert.Same(pdf, commands.Find("PDF"));
            Assert.Null(commands["PDF"]);

            int executed = 0;
            pdf.Executed += delegate { executed++; };
            // Execute and PerformClick on the item both count, so the handler must run exactly
            // once for each path.
            commands.Find("PDF").Execute();
            pdf.ToolStripItem.PerformClick();
            Assert.Equal(2, executed);
        }

        [Fact]
        public void DropDownFollowsInsertRemoveAndClear()
        {
            var menu = new CommandButton("Menu", "Menu");
            var first = menu.Commands.Add(new CommandButton("First", "First"));
            menu.Commands.Add(new CommandButton("Second", "Second"));
            // Insert at 0 must also put the new item first in the parent's drop-down, not append
            // it.
            var zero = menu.Commands.Insert(0, new CommandButton("Zero", "Zero"));
            var items = ((ToolStripMenuItem)menu.ToolStripItem).DropDownItems;
            Assert.Same(zero.ToolStripItem, items[0]);

            menu.Commands.Remove(first);
            Assert.Equal(new[] { "Zero", "Second" }, new[] { items[0].Name, items[1].Name });

            menu.Commands.Clear();
            Assert.Empty(items);
        }

        [Fact]
        public void ContextMenuFollowsInsertAndRemove()
        {
            var wrapper = new ContextCommandWrapper();
            var first = wrapper.Commands.Add(new CommandButton("First", "First"));
            wrapper.Commands.Add(new CommandButton("Second", "Second"));
            wrapper.Commands.Insert(0, new CommandSeparator("Zero"));

            wrapper.Commands.Remove(first);

            var items = wrapper.ContextMenu.Items;
            Assert.Equal(new[] { "Zero", "Second" }, new[] { items[0].Name, items[1].Name });
            Assert.Equal(2, items.Count);
        }

        [Fact]
        public void HiddenSubCommandStaysHiddenWhenItsMenuIsClosed()
        {
            var menu = new CommandButton("Menu", "Menu");
            var sub = (CommandButton)menu.Commands.Add(new CommandButton("Sub", "Sub"));
            sub.Visible = false;
            // Available reflects the value that was set, while WinForms reports
            // ToolStripItem.Visible as false for any item whose drop-down is not shown, so Visible
            // on the item would prove nothing here.
            Assert.False(sub.ToolStripItem.Available);
            Assert.False(sub.Visible);
        }
    }
}
