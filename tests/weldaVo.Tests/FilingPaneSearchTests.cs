using System;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using Xunit;

namespace weldaVo.Tests
{
    /// <summary>The filing pane's search as a program automating the add-in (EMMAutomation.Search) runs it.</summary>
    public class FilingPaneSearchTests
    {
        public FilingPaneSearchTests()
        {
            // The user shows the pane in the explorer (a run before may have hidden it).
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar"))
                key.SetValue("ShowEMToolbarOnExplorer", 1);
        }

        /// <summary>A workspace search (SearchType 1) in the database given finds the workspace by a word of its name.</summary>
        [Fact]
        public void SearchFindsTheWorkspaceByAWordOfItsName()
        {
            IManWorkspace workspace = OutlookHost.NewDmsFolder("Letters").Workspace;
            string word = workspace.Name.Split(' ')[1];

            string output = OutlookHost.Run("mails=1", "automation=Search,list:" + workspace.Database.Name + "," + word + ",1");

            Assert.Contains("automation Search: returned " + workspace.Name + Environment.NewLine, output);
        }
    }
}
