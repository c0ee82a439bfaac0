/*
 * Writes a small category registry to a temporary file, points the OLE32_REGISTRY environment
 * variable at it, and checks that ComponentCategoriesManager reports just what the file holds.
 * That means categories with their descriptions per locale, classes with their ProgIDs, and the
 * categories each class implements or requires. The static constructor runs before the first test,
 * and the variable stays set for the rest of the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Tekla.Structural.Common;
using Xunit;

namespace Tekla.Structural.Common.Tests
{
    public class ComponentCategoriesTests
    {
        /// <summary>
        /// Locale ids. The German description is written as 0x407, which is 1031, and the tests
        /// expect it back with LocaleId 1031.
        /// </summary>
        const int English = 1033, German = 1031;
        static readonly Guid Calculations = new Guid("a1000000-0000-0000-0000-000000000001");
        static readonly Guid Reports = new Guid("a1000000-0000-0000-0000-000000000002");
        static readonly Guid NeedsViewer = new Guid("a1000000-0000-0000-0000-000000000003");
        static readonly Guid Unknown = new Guid("a1000000-0000-0000-0000-0000000000ff");

        /// <summary>Twelve calculation classes, so that the batches of ten are crossed.</summary>
        static readonly Guid[] Calculators = Enumerable.Range(1, 12).Select(i => new Guid("c0000000-0000-0000-0000-0000000000" + i.ToString("x2"))).ToArray();
        /// <summary>
        /// Taken from RegisteredDocument's Guid attribute, so the registry and the typeof lookups
        /// below name the same class.
        /// </summary>
        static readonly Guid Report = typeof(RegisteredDocument).GUID;

        static ComponentCategoriesTests()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".registry");
            // The lines are category id locale description, class id with an optional ProgID, and
            // implements or requires class category. Calculations appears once bare and once in
            // braces, and both are expected as one category. Every calculator but the last adds an
            // empty line, which must be skipped.
            File.WriteAllLines(path, new[]
            {
                "# the ole32 stand-in's registry for these tests",
                "category " + Calculations + " 1033 Calculations",
                "category {" + Calculations + "} 0x407 Berechnungen",
                "category " + Reports + " 1033 Reports",
                "category " + NeedsViewer + " 1033 Needs a viewer",
                "class " + Report,
                "implements " + Report + " " + Reports,
            }.Concat(Calculators.SelectMany((id, i) => new[]
            {
                "class " + id + " Tedds.Calc" + (i + 1),
                // The last calculator requires a viewer.
                i == 11 ? "requires " + id + " " + NeedsViewer : "",
                "implements " + id + " " + Calculations,
            })));
            // Set only once the file is complete.
            Environment.SetEnvironmentVariable("OLE32_REGISTRY", path);
        }

        [Fact]
        public void CategoriesOfALocaleWithTheirDescriptions()
        {
            // English descriptions come back in the order the file lists them. In German only
            // Calculations has a description, so Single succeeds.
            Assert.Equal(new[] { "Calculations", "Reports", "Needs a viewer" },
                         ComponentCategoriesManager.GetCategories(English).Select(c => c.Description));
            var german = ComponentCategoriesManager.GetCategories(German).Single();
            Assert.Equal(Calculations, german.CategoryId);
            Assert.Equal(German, german.LocaleId);
            Assert.Equal("Berechnungen", german.Description);
            Assert.Equal("Reports", ComponentCategoriesManager.GetDescription(Reports, English));
        }

        [Fact]
        public void DescriptionOfAnUnknownCategoryOrLocaleThrows()
        {
            // An unknown category, and a known one without a German description, both raise
            // COMException rather than returning null.
            Assert.Throws<COMException>(() => ComponentCategoriesManager.GetDescription(Unknown, English));
            Assert.Throws<COMException>(() => ComponentCategoriesManager.GetDescription(Reports, German));
        }

        [Fact]
        public void ClassesOfACategoryWithTheirProgIds()
        {
            var types = ComponentCategoriesManager.GetTypesOfCategories(Calculations).ToArray();

            // Only the first eleven calculators come back, because the twelfth requires
            // NeedsViewer and no required categories were offered.
            Assert.Equal(Calculators.Take(11), types.Select(t => t.Item1));
            Assert.Equal(Enumerable.Range(1, 11).Select(i => "Tedds.Calc" + i), types.Select(t => t.Item2));
            // The Report class line carries no ProgID, so its Item2 is null.
            Assert.Null(ComponentCategoriesManager.GetTypesOfCategories(Reports).Single().Item2);
            // Offering NeedsViewer as a required category brings in the twelfth calculator. The
            // expected order lists the Reports class before the Calculations classes.
            Assert.Equal(new[] { Report }.Concat(Calculators), ComponentCategoriesManager.GetClassesOfCategories(new[] { Reports, Calculations }, new[] { NeedsViewer }));
            // With no categories at all the result is empty.
            Assert.Empty(ComponentCategoriesManager.GetClassesOfCategories());
        }

        [Fact]
        public void ClassIsOfCategoriesItImplementsAndWhoseRequirementsItMeets()
        {
            // RegisteredDocument implements only Reports yet matches Reports with Calculations, so
            // one implemented category in the list is enough.
            Assert.True(ComponentCategoriesManager.IsClassOfCategories(typeof(RegisteredDocument), Reports, Calculations));
            Assert.False(ComponentCategoriesManager.IsClassOfCategories(typeof(RegisteredDocument), Calculations));
            // A null implemented list is expected to match on requirements alone. With an empty
            // required list the twelfth calculator fails, because its NeedsViewer requirement is
            // unmet.
            Assert.True(ComponentCategoriesManager.IsClassOfCategories(Calculators[11], null, new[] { NeedsViewer }));
            Assert.False(ComponentCategoriesManager.IsClassOfCategories(Calculators[11], new[] { Calculations }, new Guid[0]));
        }

        [Fact]
        public void CategoriesAClassImplementsAndRequires()
        {
            Assert.Equal(new[] { Calculations }, ComponentCategoriesManager.GetImplementedCategories(Calculators[11]));
            Assert.Equal(new[] { NeedsViewer }, ComponentCategoriesManager.GetRequiredCategories(Calculators[11]));
            // A class with no requires line gives an empty list, not null.
            Assert.Empty(ComponentCategoriesManager.GetRequiredCategories(typeof(RegisteredDocument)));
        }
    }
}
