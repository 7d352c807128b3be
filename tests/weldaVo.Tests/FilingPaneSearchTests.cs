using System;
using Com.Jaldenex.WorkSite.weldaVo;
using Xunit;

namespace weldaVo.Tests
{
    public partial class FilingPaneTests
    {
        /// <summary>
        /// Search: the pane's workspace search (SearchType 1) in the database given finds the workspace by a word of its name;
        /// with a path (word/Letters) it finds the folders of that name below the workspaces found.
        /// </summary>
        [Fact]
        public void SearchFindsTheWorkspaceByAWordOfItsNameAndTheFolderByItsPath()
        {
            IManWorkspace workspace = OutlookHost.NewDmsFolder("Letters").Workspace;
            string word = workspace.Name.Split(' ')[1];

            string output = OutlookHost.Run("mails=1", "automation=Search,list:" + workspace.Database.Name + "," + word + ",1",
                "automation=Search,list:" + workspace.Database.Name + "," + word + "/Let,1");

            Assert.Contains("automation Search: returned " + workspace.Name + Environment.NewLine, output);
            Assert.Contains("automation Search: returned Letters" + Environment.NewLine, output);
        }
    }
}
