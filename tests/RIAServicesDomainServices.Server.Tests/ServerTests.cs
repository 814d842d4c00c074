using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.DomainServices.Server;
using RIAServices.DomainServices;
using Xunit;

namespace RIAServicesDomainServices.Server.Tests
{
    public class ServerTests
    {
        public ServerTests()
        {
            Database.Reset();
        }

        [Fact]
        public void AddedCategoryIsStoredAndListed()
        {
            var category = new Category { Description = "Drama" };
            var result = Database.Submit(new ChangeSetEntry(1, category, null, DomainOperation.Insert));
            Assert.False(result.HasError);
            Assert.True(category.CategoryID > 0);
            Assert.Equal("Drama", Database.Scalar("SELECT Description FROM Categories WHERE CategoryID = " + category.CategoryID));
            var listed = Database.Query("GetCategories").Cast<Category>().Single();
            Assert.Equal("Drama", listed.Description);
        }
    }
}
