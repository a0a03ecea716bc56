// Stand-in for the host framework's application core (namespace Aurora): the data folder,
// the environment object that the host hands to its plug-ins, and the equipment settings.
using System;
using System.IO;
using Aurora.Api;

namespace Aurora
{
    public static class ApplicationExt
    {
        /// <summary>
        /// Name of the environment variable that points DataPath at a folder.
        /// </summary>
        public const string DataPathVariable = "AURORA_DATA_PATH";

        /// <summary>
        /// Read on every call, so a run or test can point it at a folder of its own; without the
        /// variable it is "data" under the working folder.
        /// </summary>
        public static string DataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.CurrentDirectory, "data") : path;
            }
        }
    }

    public interface IAuroraEnvironment
    {
        RecipeManager RecipeManager { get; }
        ModelManager ModelManager { get; }
        IngredientsManager IngredientsManager { get; }
        SettingEntry SettingEntry { get; }
        DeviceManager DeviceManager { get; }
        IEventObservable EventObservable { get; }
        IEventPublisher EventPublisher { get; }
    }

    /// <summary>
    /// The environment the host creates once and hands to the vision library.
    /// </summary>
    public class AuroraEnvironment : IAuroraEnvironment
    {
        private readonly EventHub _eventHub = new EventHub();

        public RecipeManager RecipeManager { get; } = new RecipeManager();
        public ModelManager ModelManager { get; } = new ModelManager();
        public IngredientsManager IngredientsManager { get; } = new IngredientsManager();
        public SettingEntry SettingEntry { get; } = new SettingEntry();
        public DeviceManager DeviceManager { get; } = new DeviceManager();
        public IEventObservable EventObservable => _eventHub;
        public IEventPublisher EventPublisher => _eventHub;
    }

    /// <summary>
    /// The equipment entry of the host's settings.
    /// </summary>
    public class EquipmentInfo : ISettingItem
    {
        public string EquipmentId { get; set; } = string.Empty;
    }
}
