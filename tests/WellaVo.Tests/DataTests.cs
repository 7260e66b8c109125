namespace WellaVo.Tests
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using WellaVo.Data.Models;
    using Xunit;

    public class DataTests
    {
        static DataTests()
        {
            // The provider manifest token is fixed, so building the model never opens the
            // connection.
            DbConfiguration.Loaded += (sender, e) => e.ReplaceService<IManifestTokenResolver>((resolver, key) => new FixedManifestTokenResolver());
        }

        [Fact]
        public void TheModelOfTheContextMapsEverySet()
        {
            var edmx = new StringBuilder();
            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True"))
            using (var writer = XmlWriter.Create(edmx))
            {
                EdmxWriter.WriteEdmx(context, writer);
            }

            var sets = typeof(WellaVoDbContext).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0].Name)
                .Distinct()
                .ToList();
            Assert.True(sets.Count > 150);
            foreach (var entity in sets)
            {
                Assert.Contains("<EntityType Name=\"" + entity + "\"", edmx.ToString());
            }
        }

        private class FixedManifestTokenResolver : IManifestTokenResolver
        {
            public string ResolveManifestToken(System.Data.Common.DbConnection connection)
            {
                return "2008";
            }
        }
    }
}
