/*
 * Wraps browser-side IndexedDB functions called through JS interop and exchanges data with them as
 * JSON strings. The generic methods name the object store after typeof(T).FullName, while the
 * overloads that take a name use that name instead. Writes serialize with System.Text.Json, and
 * reads deserialize the string that comes back.
 */
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace BlazorWebApp.Core.Services
{
    public class IndexedDBService
    {
        /// <summary>
        /// The field is static, so all instances share one runtime, and each construction replaces
        /// the runtime they all use.
        /// </summary>
        private static IJSRuntime _jsRuntime;

        public IndexedDBService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// For a class Customer in namespace App.Models, the store name is "App.Models.Customer".
        /// </summary>
        public async Task InitializeDB<T>(string dbName)
        {
            await _jsRuntime.InvokeVoidAsync("initializeIndexedDB", dbName, typeof(T).FullName);
        }

        public async Task InitializeDB(string dbName, string name)
        {
            await _jsRuntime.InvokeVoidAsync("initializeIndexedDB", dbName, name);
        }

        public async Task CreateObjectStore<T>(string dbName)
        {
            await _jsRuntime.InvokeVoidAsync("createObjectStore", dbName, typeof(T).FullName);
        }

        public async Task SaveData<T>(string dbName, T data)
        {
            // This uses default serializer options, so property names keep their C# casing.
            string jsonData = JsonSerializer.Serialize(data);
            await _jsRuntime.InvokeVoidAsync("saveData", dbName, typeof(T).FullName, jsonData);
        }

        public async Task SaveData<T>(string dbName, string name, T data)
        {
            string jsonData = JsonSerializer.Serialize(data);
            await _jsRuntime.InvokeVoidAsync("saveData", dbName, name, jsonData);
        }

        public async Task SaveLastFewRows<T>(string dbName, List<T> dataList)
        {
            
            // The store is cleared first, and saveLast50Data then receives the whole list. The two
            // calls are separate, so if the second one fails the store is left empty.
            await _jsRuntime.InvokeVoidAsync("removeAllData", dbName, typeof(T).FullName);

            string jsonData = JsonSerializer.Serialize(dataList);
            await _jsRuntime.InvokeVoidAsync("saveLast50Data", dbName, typeof(T).FullName, jsonData);
        }

        public async Task<List<T>> GetAllData<T>(string dbName)
        {
            string jsonData = await _jsRuntime.InvokeAsync<string>("getAllData", dbName, typeof(T).FullName);
            // There is no empty check here: a null string from getAllData makes Deserialize throw,
            // and JSON null returns null.
            return JsonSerializer.Deserialize<List<T>>(jsonData);
        }

        public async Task<T> GetSingleData<T>(string dbName)
        {
            string jsonData = await _jsRuntime.InvokeAsync<string>("getAllData", dbName, typeof(T).FullName);
            // Reads the whole store through getAllData and returns its first record. Null or empty
            // JSON, or an empty store, gives default(T).
            return string.IsNullOrEmpty(jsonData) ? default(T) : JsonSerializer.Deserialize<List<T>>(jsonData).FirstOrDefault();
        }

        public async Task<T> GetDataById<T>(string dbName, string id)
        {
            string jsonData = await _jsRuntime.InvokeAsync<string>("getDataById", dbName, typeof(T).FullName, id);
            return string.IsNullOrEmpty(jsonData) ? default(T) : JsonSerializer.Deserialize<T>(jsonData);
        }

        public async Task<bool> RemoveDataById<T>(string dbName, string id)
        {   
            return await _jsRuntime.InvokeAsync<bool>("removeDataById", dbName, typeof(T).FullName, id);
        }

        public async Task<bool> RemoveAllData<T>(string dbName)
        {
            return await _jsRuntime.InvokeAsync<bool>("removeAllData", dbName, typeof(T).FullName);
        }
    }
}
