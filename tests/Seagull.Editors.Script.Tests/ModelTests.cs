/*
 * Tests for the script document and assistant models, which are built from XML text and written
 * back through their XML property. Most document tests load the same example Document.xml through
 * LoadDocument, which NavigatorTests and ScriptEditorTests also call, then check the tree with
 * FindItem lookups. Other tests build folders by hand, round-trip assistant XML, sort names with
 * the natural comparer and check the wording of the controller's output message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Seagull.Editors.Script;
using Seagull.Framework.Utility;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Data-source identifier carried by the example document's Customers folders; the FindItem
        /// and SelectDataSourceItem calls below need it to match.
        /// </summary>
        private static readonly Guid Customers = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");

        internal static ScriptDocumentFolder LoadDocument()
        {
            // The path is relative, so it resolves against the process's current directory rather
            // than the test assembly's folder.
            return new ScriptDocumentFolder(File.ReadAllText(Path.Combine("example", "Document.xml")));
        }

        [Fact]
        public void DocumentXmlWrittenAndReadBackKeepsItemAndFolderFields()
        {
            ScriptDocumentFolder document = LoadDocument();
            ScriptDocumentItem close = document.FindItem("OnClose");
            // The code holds quotes and angle brackets, so the round trip also checks that markup
            // characters in code are escaped and restored.
            close.Code = "Value = \"<done>\"";
            close.HasErrors = true;

            ScriptDocumentFolder copy = new ScriptDocumentFolder(document.XML);

            Assert.Equal(document.XML, copy.XML);
            ScriptDocumentItem item = copy.FindItem("OnClose");
            // ReadOnly and IsDressed are not set in this test, so these values must come from the
            // example file and survive the round trip.
            Assert.True(item.ReadOnly);
            Assert.True(item.HasErrors);
            Assert.True(item.IsDressed);
            Assert.Equal("Value = \"<done>\"", item.Code);
            Assert.Equal(ScriptLanguage.JavaScript, copy.FindItem("OnPrint").Language);
            Assert.Equal(ScriptDocumentItem.ScriptDocumentItemType.Item | ScriptDocumentItem.ScriptDocumentItemType.SingleLine, copy.FindItem("Value").ItemType);

            // Each child folder keeps its own values, and the root does not take the last child's.
            ScriptDocumentFolder barcode = (ScriptDocumentFolder)copy.FindItem("Barcode 1 - Customers");
            Assert.Equal("Barcode 1", barcode.ObjectName);
            Assert.Equal(Customers, barcode.DataSourceGuid);
            Assert.Equal(2, barcode.DataSourcePosition);
            Assert.True(barcode.AllowChangingEnableScripts);
            Assert.Equal(ScriptDocumentItem.ScriptDocumentItemType.Folder | ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries, copy.FindItem("Script Libraries").ItemType);
            Assert.Equal(ScriptDocumentItem.ScriptDocumentItemType.Folder, copy.ItemType);
            Assert.Equal(Guid.Empty, copy.DataSourceGuid);
            Assert.True(copy.ContainsScriptLibrariesFolder());
        }

        [Fact]
        public void FindItemMatchesNameObjectAndDataSource()
        {
            ScriptDocumentFolder document = LoadDocument();
            ScriptDocumentItem.ScriptDocumentItemType item = ScriptDocumentItem.ScriptDocumentItemType.Item;

            // With object name and data source both given, the match is the OnIdentify inside the
            // Barcode 1 folder.
            Assert.Equal("Barcode 1", document.FindItem("OnIdentify", "Barcode 1", Customers, item).Parent.ObjectName);
            // An empty object name still finds a match on the same data source, here the item
            // under Text 1.
            Assert.Equal("Text 1", document.FindItem("OnIdentify", "", Customers, item).Parent.ObjectName);
            // Text 2 sits under another data source in the example (its folder is Text 2 -
            // Serial), so the Guid mismatch gives null even though the object exists.
            Assert.Null(document.FindItem("OnIdentify", "Text 2", Customers, item));
            Assert.Null(document.FindItem("Missing"));
        }

        [Fact]
        public void SelectDataSourceItemFallsBackToTheDataSourceAloneThenTheFirstItem()
        {
            ScriptEditor editor = new ScriptEditor();
            editor.RootDocumentFolder = LoadDocument();
            ScriptDocumentItem.ScriptDocumentItemType item = ScriptDocumentItem.ScriptDocumentItemType.Item;

            // No object is named Gone, yet the call succeeds by matching the event name and data
            // source alone, landing on Text 1's OnNewRecord.
            Assert.True(editor.SelectDataSourceItem("OnNewRecord", "Gone", Customers, item));
            Assert.Equal("Text 1", editor.SelectedDocumentItem.Parent.ObjectName);

            // With no match at all the call returns false but still moves the selection, here to
            // OnOpen as the document's first item.
            Assert.False(editor.SelectDataSourceItem("Missing", "Gone", Customers, item));
            Assert.Equal("OnOpen", editor.SelectedDocumentName);
        }

        [Fact]
        public void FoldersAtEveryDepthAreFound()
        {
            ScriptDocumentFolder document = new ScriptDocumentFolder("Document", "", "");
            ScriptDocumentFolder group = new ScriptDocumentFolder("Group", "", "Group");
            ScriptDocumentFolder labels = new ScriptDocumentFolder("Labels", "", "Label 1");
            ScriptDocumentFolder libraries = new ScriptDocumentFolder("Script Libraries", "", "");
            libraries.ItemType |= ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
            document.Add(group);
            group.Add(labels);
            // Nesting is three deep with the libraries folder at the bottom, so each lookup below
            // must search beyond direct children.
            labels.Add(libraries);

            Assert.True(document.ContainsItem(labels));
            Assert.True(document.ContainsObjectName("Label 1"));
            Assert.True(document.ContainsScriptLibrariesFolder());
            // The root has one direct child, so a count of 3 shows AllSubFolders collects folders
            // at every depth.
            Assert.Equal(3, document.AllSubFolders.Count);
        }

        [Fact]
        public void DocumentAndAssistantXmlLoadUnderATurkishCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                Assert.Equal("OnOpen", LoadDocument().FindItem("OnOpen").Name);
                ScriptAssistantFolder assistant = new ScriptAssistantFolder("<ScriptAssistantFolder Name=\"Root\">"
                    + "<ScriptAssistantItem Name=\"Len\"><InsertText>Len()</InsertText></ScriptAssistantItem></ScriptAssistantFolder>");
                Assert.Equal("Len", assistant[0].Name);
            }
            finally
            {
                // Restoring in finally keeps the changed culture from leaking into later tests on
                // the same thread even when an assertion fails.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void NaturalSortOrdersNumbersByValueIgnoringCase()
        {
            string[] names = { "item10", "Item2", "item1", "Item02b", "alpha" };
            Array.Sort(names, NaturalStringComparer.CurrentCultureIgnoreCase);
            // Trace: alpha sorts first by its letter; item1 and Item2 compare 1 and 2 as numbers
            // despite the case; Item02b follows Item2 because 02 equals 2 and the trailing b makes
            // it longer; item10 is last since 10 exceeds 2.
            Assert.Equal(new[] { "alpha", "item1", "Item2", "Item02b", "item10" }, names);
        }

        [Fact]
        public void AssistantXmlReadBackIsSortedAndKeepsSnippets()
        {
            // The string begins with a byte order mark character, so parsing must accept it; the
            // Functions folder asks for sorting and lists Len10 before len2.
            string xml = "\uFEFF<ScriptAssistantFolder Name=\"Root\" Type=\"Folder\" StartExpanded=\"true\">"
                + "<ScriptAssistantFolder Name=\"Functions\" Type=\"Folder\" StartExpanded=\"false\" Sort=\"true\">"
                + "<ScriptAssistantItem Name=\"Len10\" IsSnippet=\"false\" Type=\"Item\" StartExpanded=\"false\"><InsertText>Len()</InsertText><SnippetName /><Description>Length</Description></ScriptAssistantItem>"
                + "<ScriptAssistantItem Name=\"len2\" IsSnippet=\"true\" Type=\"Item\" StartExpanded=\"false\"><InsertText>If</InsertText><SnippetName>IfThen</SnippetName><Description /></ScriptAssistantItem>"
                + "</ScriptAssistantFolder></ScriptAssistantFolder>";

            ScriptAssistantFolder root = new ScriptAssistantFolder(new ScriptAssistantFolder(xml).XML);

            Assert.True(root.StartExpanded);
            ScriptAssistantFolder functions = (ScriptAssistantFolder)root[0];
            Assert.Same(root, functions.Parent);
            // With numbers compared by value and case ignored, len2 comes before Len10, the
            // reverse of the source order.
            Assert.Equal(new[] { "len2", "Len10" }, functions.GetFlattenedList().ConvertAll(i => i.Name));
            Assert.True(functions[0].IsSnippet);
            Assert.Equal("IfThen", functions[0].SnippetName);
            Assert.Equal("Length", functions[1].Description);
        }

        [Theory]
        [InlineData("Document Events", "document")]
        [InlineData("Transforms", "transform")]
        [InlineData("Control Events", "control")]
        [InlineData("Text 1 - Customers", "data source")]
        public void OutputMessageNamesTheProceduresOfTheItemsFolder(string folderName, string events)
        {
            ScriptDocumentFolder folder = new ScriptDocumentFolder(folderName, "", "");
            ScriptDocumentItem item = new ScriptDocumentItem("OnOpen", "", ScriptLanguage.VBScript, false);
            folder.Add(item);

            // The expected text puts a phrase after Functions and Subs: with Transforms, Functions
            // and Subs: ok becomes Functions and Subs for transform events: ok.
            string message = new ScriptEditorForm().Controller.GetOutputMessageString(item, "Functions and Subs: ok");

            Assert.Equal("Functions and Subs for " + events + " events: ok", message);
        }
    }
}
