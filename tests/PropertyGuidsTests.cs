/*
 * Checks that PropertyGuids.GetName maps a known GUID to its display name and gives both handler
 * GUIDs the same non-null name. An unknown GUID yields null.
 */
using System;
using Downloader.Properties;
using Xunit;

namespace Downloader.Tests
{
    public class PropertyGuidsTests
    {
        [Fact]
        public void GetNameLooksUpTheDisplayName()
        {
            Assert.Equal("Library of Rules generated from code analysis", PropertyGuids.GetName(PropertyGuids.CodeAnalysisRules));
            Assert.Equal(PropertyGuids.GetName(PropertyGuids.ApplicationDetailsHandler), PropertyGuids.GetName(PropertyGuids.ApplicationDetailsHandlerAlt));
            Assert.NotNull(PropertyGuids.GetName(PropertyGuids.ApplicationDetailsHandler));
            Assert.Null(PropertyGuids.GetName(Guid.NewGuid()));
            // IsAvailable must report true here.
            Assert.True(PropertyGuids.IsAvailable());
        }
    }
}
