using System;
using System.IO;
using Xunit;

namespace BelvoVio.Tests.App
{
    // The editions of the app, each started as the README says (--edition NAME).
    public class EditionTests
    {
        [Fact]
        public void An_edition_the_app_does_not_have_is_refused_with_the_names_it_has()
        {
            var host = new AppHost(new[] { "--edition", "Docs" }) { DataFolder = Directory.CreateTempSubdirectory("belvovio-device").FullName };

            var refused = Assert.Throws<ArgumentException>(() => BelvoVio.App.Initialise(host, null, null));

            Assert.Contains("Mobile, Time, Connect, SAP, Orbit, MELTENEX", refused.Message);
        }
    }
}
