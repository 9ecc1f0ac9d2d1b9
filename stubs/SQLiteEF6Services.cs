// Stand-in for the MySQL provider of Entity Framework 6, which is not served here: the model runs
// on a SQLite file through System.Data.SQLite.EF6, and this class hands EF's calls on to that
// provider, mending what it lacks on .NET (System.Data.SQLite 2.0.4 with e_sqlite3).
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace YahooNews.Stubs
{
    public sealed class SQLiteEF6Services : DbProviderServices
    {
        public static readonly SQLiteEF6Services Instance = new SQLiteEF6Services();
        static readonly DbProviderServices Inner = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

        sealed class InvariantName : IProviderInvariantName
        {
            public string Name { get { return "System.Data.SQLite.EF6"; } }
        }

        SQLiteEF6Services()
        {
            // .NET has no DbProviderFactories section in the config file: the factory and its
            // reverse name lookup are given to EF here.
            AddDependencyResolver(new SingletonDependencyResolver<DbProviderFactory>(SQLiteProviderFactory.Instance, "System.Data.SQLite.EF6"));
            AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(new InvariantName(), k => k is SQLiteFactory || k is SQLiteProviderFactory));
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Inner.GetProviderManifestToken(connection);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree commandTree)
        {
            // last_rows_affected() exists only in the x64 SQLite.Interop library; changes() is
            // SQLite's own equivalent.
            DbCommand command = Inner.CreateCommandDefinition(manifest, commandTree).CreateCommand();
            command.CommandText = command.CommandText.Replace("last_rows_affected()", "changes()");
            return CreateCommandDefinition(command);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // The provider's own manifest constructor calls a method that System.Data.SQLite 2.0.4
            // lacks, so the manifest is built here; store type "tinyint" is declared as SByte so
            // the sbyte properties of the entities keep their type (their columns are TINYSINT).
            System.Type type = typeof(SQLiteProviderFactory).Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
            string xml;
            using (StreamReader reader = new StreamReader(type.Assembly.GetManifestResourceStream("System.Data.SQLite.SQLiteProviderServices.ProviderManifest.xml")))
            {
                xml = reader.ReadToEnd().Replace("<Type Name=\"tinyint\" PrimitiveTypeKind=\"Byte\">", "<Type Name=\"tinyint\" PrimitiveTypeKind=\"SByte\">");
            }
            object manifest = RuntimeHelpers.GetUninitializedObject(type);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(XmlReader) }, null)
                .Invoke(manifest, new object[] { XmlReader.Create(new StringReader(xml)) });
            type.GetMethod("SetFromOptions", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(manifest, new object[] { SQLiteConnection.ParseConnectionString(null, manifestToken, false, true, false) });
            return (DbProviderManifest)manifest;
        }
    }
}
