// IndexedDB functions that Services/IndexedDBService.cs calls through IJSRuntime. Each returns a
// Promise. A store is created on first use; a record is keyed by its Id property (as a string)
// when it has one, else by an automatic key.
(function () {
    // Opens the database with the store in it, adding the store through a version upgrade when it
    // is missing.
    function openStore(dbName, storeName) {
        return new Promise(function (resolve, reject) {
            var open = function (version) {
                var req = version ? indexedDB.open(dbName, version) : indexedDB.open(dbName);
                req.onupgradeneeded = function () {
                    if (!req.result.objectStoreNames.contains(storeName)) {
                        req.result.createObjectStore(storeName, { autoIncrement: true });
                    }
                };
                req.onsuccess = function () {
                    var db = req.result;
                    if (db.objectStoreNames.contains(storeName)) {
                        resolve(db);
                    } else {
                        var next = db.version + 1;
                        db.close();
                        open(next);
                    }
                };
                req.onerror = function () { reject(req.error); };
            };
            open();
        });
    }

    // Runs work over the store in one transaction and resolves with its result when it commits.
    async function withStore(dbName, storeName, mode, work) {
        var db = await openStore(dbName, storeName);
        try {
            var tx = db.transaction(storeName, mode);
            var result = work(tx.objectStore(storeName));
            await new Promise(function (resolve, reject) {
                tx.oncomplete = resolve;
                tx.onerror = function () { reject(tx.error); };
                tx.onabort = function () { reject(tx.error); };
            });
            return result ? result.result : undefined;
        } finally {
            db.close();
        }
    }

    function put(store, item) {
        return item != null && item.Id != null ? store.put(item, String(item.Id)) : store.put(item);
    }

    window.initializeIndexedDB = async function (dbName, storeName) {
        (await openStore(dbName, storeName)).close();
    };

    window.createObjectStore = window.initializeIndexedDB;

    window.saveData = function (dbName, storeName, json) {
        var item = JSON.parse(json);
        return withStore(dbName, storeName, "readwrite", function (store) { put(store, item); });
    };

    window.saveLast50Data = function (dbName, storeName, jsonArray) {
        var items = JSON.parse(jsonArray).slice(-50);
        return withStore(dbName, storeName, "readwrite", function (store) {
            items.forEach(function (item) { put(store, item); });
        });
    };

    window.getAllData = async function (dbName, storeName) {
        var items = await withStore(dbName, storeName, "readonly", function (store) { return store.getAll(); });
        return JSON.stringify(items || []);
    };

    window.getDataById = async function (dbName, storeName, id) {
        var item = await withStore(dbName, storeName, "readonly", function (store) { return store.get(String(id)); });
        return item === undefined ? null : JSON.stringify(item);
    };

    window.removeDataById = async function (dbName, storeName, id) {
        await withStore(dbName, storeName, "readwrite", function (store) { store.delete(String(id)); });
        return true;
    };

    window.removeAllData = async function (dbName, storeName) {
        await withStore(dbName, storeName, "readwrite", function (store) { store.clear(); });
        return true;
    };
})();
