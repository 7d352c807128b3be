using System.Windows.Forms;
using Jaldenex.Worksite.Office.Controls;
using Xunit;

namespace OfficeControls.Tests
{
    public class PropertiesBarControlTests
    {
        static string Box(Control pane, string name)
        {
            return pane.Controls.Find(name, true)[0].Text;
        }

        // The add-in's Connect fills the pane through IPropertiesBarControl (values keyed 3/24/25/26, then
        // captions) and wires EditPropertiesClicked; the shown pane shows them and its Edit button raises it.
        [Fact]
        public void ShownPaneShowsValuesSetThroughInterfaceAndEditRaisesEvent()
        {
            using (var form = new Form())
            {
                var pane = new PropertiesBarControl();
                form.Controls.Add(pane);
                form.Show();
                Application.DoEvents();

                IPropertiesBarControl ctrl = pane;
                object clicked = null;
                ctrl.EditPropertiesClicked += sender => clicked = sender;
                ctrl.Description = "Lease agreement";
                ctrl.Comments = "second draft";
                ctrl.Client = "1001";
                ctrl.Matter = "42";
                ctrl.SetCaption("Title:", 3);

                Assert.Equal("Lease agreement", Box(pane, "richTextBoxDescription"));
                Assert.Equal("second draft", Box(pane, "richTextBoxComments"));
                Assert.Equal("1001", Box(pane, "richTextBoxClient"));
                Assert.Equal("42", Box(pane, "richTextBoxMatter"));
                Assert.Equal("Title:", Box(pane, "labelDescription"));
                Assert.True(ctrl.Height >= 130);

                ((Button)pane.Controls.Find("buttonEdit", true)[0]).PerformClick();
                Assert.Same(pane, clicked);
            }
        }

        // Values set before the pane has a handle are only stored; its Load copies them into the boxes.
        [Fact]
        public void ValuesSetBeforeShowAppearWhenPaneLoads()
        {
            using (var form = new Form())
            {
                var pane = new PropertiesBarControl();
                IPropertiesBarControl ctrl = pane;
                ctrl.Description = "Memo";
                ctrl.Matter = "7";
                Assert.Equal("", Box(pane, "richTextBoxDescription"));

                form.Controls.Add(pane);
                form.Show();
                Application.DoEvents();

                Assert.Equal("Memo", Box(pane, "richTextBoxDescription"));
                Assert.Equal("7", Box(pane, "richTextBoxMatter"));
                Assert.Equal("", Box(pane, "richTextBoxClient"));
            }
        }
    }
}
