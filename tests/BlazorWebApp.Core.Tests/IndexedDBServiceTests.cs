/*
 * Checks that IndexedDBService turns each call into one JS function call carrying the database
 * name, the store name and JSON. Without a store name, the store is the item type's full name, as
 * Store spells out for Note.
 */
using BlazorWebApp.Core.Services;
using Bunit;
using Xunit;

namespace BlazorWebApp.Core.Tests
{
    /// <summary>
    /// Test item type; its full type name is the default store name.
    /// </summary>
    public class Note
    {
        public string Id { get; set; }
        public string Text { get; set; }
    }

    public class IndexedDBServiceTests : LibraryTestContext
    {
        private const string Store = "BlazorWebApp.Core.Tests.Note";

        [Fact]
        public async Task StoreNamesAndWrites_GoToTheIndexedDBFunctions()
        {
            var db = Get<IndexedDBService>();

            await db.InitializeDB<Note>("app");
            await db.InitializeDB("app", "drafts");
            await db.CreateObjectStore<Note>("app");
            await db.SaveData("app", new Note { Id = "1", Text = "a" });
            await db.SaveData("app", "drafts", new Note { Id = "2", Text = "b" });
            await db.SaveLastFewRows("app", new List<Note> { new Note { Id = "3", Text = "c" } });

            Assert.Equal(new[] { new object[] { "app", Store }, new object[] { "app", "drafts" } }, Calls("initializeIndexedDB"));
            Assert.Equal(new object[] { "app", Store }, Calls("createObjectStore").Single());
            // Items are serialized with their PascalCase property names.
            Assert.Equal(new[] { new object[] { "app", Store, "{\"Id\":\"1\",\"Text\":\"a\"}" }, new object[] { "app", "drafts", "{\"Id\":\"2\",\"Text\":\"b\"}" } }, Calls("saveData"));
            Assert.Equal(new object[] { "app", Store }, Calls("removeAllData").Single());
            Assert.Equal(new object[] { "app", Store, "[{\"Id\":\"3\",\"Text\":\"c\"}]" }, Calls("saveLast50Data").Single());
            // SaveLastFewRows first clears the store with removeAllData and then saves the list as
            // one JSON array; this line checks that order.
            Assert.Equal(new[] { "removeAllData", "saveLast50Data" }, JSInterop.Invocations.Select(i => i.Identifier).TakeLast(2));
        }

        [Fact]
        public async Task Reads_ParseWhatTheFunctionsReturn()
        {
            JSInterop.Setup<string>("getAllData", "app", Store).SetResult("[{\"Id\":\"1\",\"Text\":\"a\"},{\"Id\":\"2\",\"Text\":\"b\"}]");
            JSInterop.Setup<string>("getAllData", "empty", Store).SetResult("[]");
            JSInterop.Setup<string>("getDataById", "app", Store, "2").SetResult("{\"Id\":\"2\",\"Text\":\"b\"}");
            JSInterop.Setup<bool>("removeDataById", "app", Store, "2").SetResult(true);
            JSInterop.Setup<bool>("removeAllData", "app", Store).SetResult(true);
            var db = Get<IndexedDBService>();

            Assert.Equal(new[] { "a", "b" }, (await db.GetAllData<Note>("app")).Select(n => n.Text));
            // GetSingleData returns the first stored item, and null when the store holds an empty
            // array.
            Assert.Equal("a", (await db.GetSingleData<Note>("app")).Text);
            Assert.Null(await db.GetSingleData<Note>("empty"));
            Assert.Equal("b", (await db.GetDataById<Note>("app", "2")).Text);
            // No setup matches id 3, so loose JSInterop gives null and the lookup returns null.
            Assert.Null(await db.GetDataById<Note>("app", "3"));
            Assert.True(await db.RemoveDataById<Note>("app", "2"));
            Assert.True(await db.RemoveAllData<Note>("app"));
        }
    }
}
