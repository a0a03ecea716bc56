// Stand-in for the host framework's recipe, model, ingredient and setting stores (Aurora.Api).
// Items are kept by key in memory and saved and loaded as JSON files under
// ApplicationExt.DataPath:
//   _config_recipe/recipes.json                 the list of recipes
//   _config_recipe/<recipe>/<key>.json          an item of a recipe
//   _config_model/<model>/<key>.json            an item of a model
//   _config_ingredient/<key>/<item>.json        an item of an ingredient
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Aurora.Api
{
    public interface IRecipeItem { }
    public interface IModelItem { }
    public interface IIngredientItem { }
    public interface ISettingItem { }

    public class RecipeInfo
    {
        public string Name { get; set; }
    }

    public interface IRecipeEntry
    {
        string ActivatedModelName();
        RecipeInfo ActivatedRecipe();
    }

    /// <summary>
    /// Reads and writes the store's JSON files.
    /// </summary>
    public static class ItemFile
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented,
        };

        public static void Save(string path, object item)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(item, Settings));
        }

        /// <summary>
        /// The item in the file, or a new item of the type when there is no file.
        /// </summary>
        public static object LoadOrCreate(string path, Type type)
        {
            if (File.Exists(path))
                return JsonConvert.DeserializeObject(File.ReadAllText(path), type, Settings);
            return Activator.CreateInstance(type);
        }
    }

    public class RecipeManager : IRecipeEntry
    {
        private readonly Dictionary<string, Type> _itemTypes = new Dictionary<string, Type>();
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        private string _activatedRecipe;
        private string _activatedModel;

        public static string RecipeRootPath => Path.Combine(ApplicationExt.DataPath, "_config_recipe");

        /// <summary>
        /// An item of the activated recipe; setting one also registers its type under the key.
        /// </summary>
        public object this[string key]
        {
            get => _items.TryGetValue(key, out var item) ? item : null;
            set
            {
                _items[key] = value;
                if (value != null)
                    _itemTypes[key] = value.GetType();
            }
        }

        public void RegisterItem(string key, Type itemType) => _itemTypes[key] = itemType;

        public string ActivatedRecipe() => _activatedRecipe;

        RecipeInfo IRecipeEntry.ActivatedRecipe() => _activatedRecipe == null ? null : new RecipeInfo { Name = _activatedRecipe };

        public string ActivatedModelName() => _activatedModel;

        public void ActivateModel(string modelName) => _activatedModel = modelName;

        public List<RecipeInfo> Recipes()
        {
            string path = Path.Combine(RecipeRootPath, "recipes.json");
            if (!File.Exists(path))
                return new List<RecipeInfo>();
            var token = JObject.Parse(File.ReadAllText(path))["Recipes"];
            return token?.ToObject<List<RecipeInfo>>() ?? new List<RecipeInfo>();
        }

        /// <summary>
        /// Makes the recipe the activated one, lists it in recipes.json and loads every
        /// registered item from its file (a new item where it has none).
        /// </summary>
        public void ActivateRecipe(string recipeName)
        {
            _activatedRecipe = recipeName;
            AddToList(recipeName);
            foreach (var pair in _itemTypes)
                _items[pair.Key] = ItemFile.LoadOrCreate(GetItemPath(recipeName, pair.Key), pair.Value);
        }

        public int SaveRecipeItem(string key)
        {
            if (_activatedRecipe == null || !_items.ContainsKey(key))
                return -1;
            AddToList(_activatedRecipe);
            ItemFile.Save(GetItemPath(_activatedRecipe, key), _items[key]);
            return 0;
        }

        public static string GetItemPath(string recipeName, string key) =>
            Path.Combine(RecipeRootPath, recipeName, key + ".json");

        private void AddToList(string recipeName)
        {
            var recipes = Recipes();
            if (recipes.Any(r => r.Name == recipeName))
                return;
            recipes.Add(new RecipeInfo { Name = recipeName });
            ItemFile.Save(Path.Combine(RecipeRootPath, "recipes.json"), new { Recipes = recipes });
        }
    }

    public class ModelManager
    {
        private readonly Dictionary<string, Type> _itemTypes = new Dictionary<string, Type>();
        private readonly Dictionary<(string, string), object> _items = new Dictionary<(string, string), object>();

        public static string ModelRootPath => Path.Combine(ApplicationExt.DataPath, "_config_model");

        public void RegisterItem(string key, Type itemType) => _itemTypes[key] = itemType;

        /// <summary>
        /// The item held for the model, else the one in its file (a new one where it has none)
        /// when the key's type is registered, else null.
        /// </summary>
        public object ModelItem(string modelName, string key)
        {
            if (_items.TryGetValue((modelName, key), out var item))
                return item;
            if (!_itemTypes.TryGetValue(key, out var type))
                return null;
            item = ItemFile.LoadOrCreate(GetItemPath(modelName, key), type);
            _items[(modelName, key)] = item;
            return item;
        }

        public void SetModelItem(string modelName, string key, object item)
        {
            _items[(modelName, key)] = item;
            if (item != null)
                _itemTypes[key] = item.GetType();
        }

        public int SaveModelItem(string modelName, string key, object item)
        {
            if (item == null)
                return -1;
            SetModelItem(modelName, key, item);
            ItemFile.Save(GetItemPath(modelName, key), item);
            return 0;
        }

        public static string GetItemPath(string modelName, string key) =>
            Path.Combine(ModelRootPath, modelName, key + ".json");
    }

    public class IngredientsManager
    {
        private readonly Dictionary<string, Ingredient> _ingredients = new Dictionary<string, Ingredient>();

        public Ingredient Ingredient(string key)
        {
            if (!_ingredients.TryGetValue(key, out var ingredient))
            {
                ingredient = new Ingredient(key);
                _ingredients[key] = ingredient;
            }
            return ingredient;
        }
    }

    /// <summary>
    /// Named items of one kind, one of which is activated.
    /// </summary>
    public class Ingredient
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        private string _activatedItem;

        public string Key { get; }
        public Type ItemType { get; set; }

        public Ingredient(string key)
        {
            Key = key;
        }

        public string ActivatedItemName() => _activatedItem;

        /// <summary>
        /// Makes the item the activated one, loading it from its file (a new one where it has
        /// none) when it is not held yet.
        /// </summary>
        public void ActivateItem(string itemName)
        {
            _activatedItem = itemName;
            if (!_items.ContainsKey(itemName) && ItemType != null)
                _items[itemName] = ItemFile.LoadOrCreate(GetItemPath(Key, itemName), ItemType);
        }

        public object IngredientItem(string itemName) => _items.TryGetValue(itemName, out var item) ? item : null;

        public void SetIngredientItem(string itemName, object item)
        {
            _items[itemName] = item;
            if (item != null)
                ItemType = item.GetType();
        }

        /// <summary>
        /// Writes the item to this ingredient's file of the given item name.
        /// </summary>
        public int SaveIngredient(string itemName, object item)
        {
            if (item == null || itemName == null)
                return -1;
            ItemFile.Save(GetItemPath(Key, itemName), item);
            return 0;
        }

        public static string GetItemPath(string key, string itemName) =>
            Path.Combine(ApplicationExt.DataPath, "_config_ingredient", key, itemName + ".json");
    }

    /// <summary>
    /// The host's settings, by key.
    /// </summary>
    public class SettingEntry
    {
        private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public object this[string key]
        {
            get => _settings.TryGetValue(key, out var value) ? value : null;
            set => _settings[key] = value;
        }
    }
}
