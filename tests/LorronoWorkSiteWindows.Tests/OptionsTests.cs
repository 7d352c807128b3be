using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Lorrono.weldaVo.WorkSite.Windows;
using Xunit;

namespace LorronoWorkSiteWindows.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void ARemovedColumnAndANewWidthAndSortAreWhatTheNextOptionsRead()
        {
            using (var dms = new Dms())
            {
                Dms.WriteUserSettings("Document.xml", Settings.Columns(
                    Settings.Property(imProfileAttributeID.imProfileDescription) +
                    Settings.Property(imProfileAttributeID.imProfileAuthor) +
                    Settings.Property(imProfileAttributeID.imProfileEditDate),
                    Settings.Property(imProfileAttributeID.imProfileComment)));

                var options = new WSOptions();
                Assert.True(options.RemoveColumn(imProfileAttributeID.imProfileAuthor));
                Assert.False(options.RemoveColumn(imProfileAttributeID.imProfileAuthor));
                options.SetWidth(imProfileAttributeID.imProfileEditDate, 150);
                options.SortColumn(imProfileAttributeID.imProfileEditDate, false);
                options.SaveAll();

                var reread = new WSOptions();
                Assert.Equal(new[] { imProfileAttributeID.imProfileDescription, imProfileAttributeID.imProfileEditDate },
                    reread.SelectedCols.Select(c => c.AttrId).ToArray());
                WSColumn editDate = reread.SelectedCols[1];
                Assert.Equal(150, editDate.Width);
                Assert.True(editDate.bSorted);
                Assert.False(editDate.bAsc);
                // The removed column can be added back from the available ones.
                Assert.True(reread.AddColumn(imProfileAttributeID.imProfileAuthor));
                Assert.Equal(imProfileAttributeID.imProfileAuthor, reread.SelectedCols.Last().AttrId);
            }
        }

        [Fact]
        public void TheGroupByDialogSavesTheChosenColumnsInOrderForTheView()
        {
            using (var dms = new Dms())
            {
                Dms.WriteUserSettings("Document.xml", Settings.Columns(
                    Settings.Property(imProfileAttributeID.imProfileDescription) +
                    Settings.Property(imProfileAttributeID.imProfileAuthor) +
                    Settings.Property(imProfileAttributeID.imProfileEditDate), ""));
                var options = new WSOptions();
                // The dialog lists the columns by the database's captions.
                IManAttributeDefinitions definitions = dms.Session.PreferredDatabase.AttributeDefinitions;

                using (var dialog = new WSGroupByDlg())
                {
                    dialog.AvailableList = options.SelectedCols;
                    dialog.ViewType = WSOptions.ViewTypes.Document;
                    dialog.SetSession = dms.Session;
                    dialog.Shown += (s, e) =>
                    {
                        ListBox available = Field<ListBox>(dialog, "lstGrpAvCols");
                        available.ClearSelected();
                        available.SetSelected(IndexOf(available, definitions.ItemByID(imProfileAttributeID.imProfileEditDate).Caption), true);
                        Field<Button>(dialog, "btnGrpAdd").PerformClick();
                        available.ClearSelected();
                        available.SetSelected(IndexOf(available, definitions.ItemByID(imProfileAttributeID.imProfileAuthor).Caption), true);
                        Field<Button>(dialog, "btnGrpAdd").PerformClick();
                        Field<Button>(dialog, "btnGrpOK").PerformClick();
                    };
                    dialog.ShowDialog();
                }

                Assert.Equal(new[] { imProfileAttributeID.imProfileEditDate, imProfileAttributeID.imProfileAuthor },
                    new WSOptions().GroupByCols.Select(c => c.AttrId).ToArray());
            }
        }

        private static int IndexOf(ListBox list, string caption)
        {
            for (int i = 0; i < list.Items.Count; i++)
                if (list.Items[i].ToString() == caption)
                    return i;
            throw new InvalidOperationException(caption + " not in " + string.Join(", ", list.Items.Cast<object>()));
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
