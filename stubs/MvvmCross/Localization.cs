// Stand-in for MvvmCross's localization and its ResxLocalization plugin (their packages are not
// served here). Written from the callers in this project: texts come from a ResourceManager in the
// provider's CurrentLanguage.
using System.Globalization;
using System.Linq;
using System.Resources;
using MvvmCross.Localization;

namespace MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
    }

    public interface IMvxLanguageBinder
    {
        string GetText(string entryKey);
    }

    /// <summary>
    /// Looks texts up through the registered text provider under its namespace and type keys.
    /// </summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        public MvxLanguageBinder(string namespaceName, string typeName)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        public string GetText(string entryKey) =>
            Mvx.IoCProvider.Resolve<IMvxTextProvider>().GetText(_namespaceName, _typeName, entryKey);
    }
}

namespace MvvmCross.Plugin.ResxLocalization
{
    public class MvxResxTextProvider : IMvxTextProvider
    {
        private readonly ResourceManager _resourceManager;

        public CultureInfo CurrentLanguage { get; set; } = CultureInfo.CurrentUICulture;

        public MvxResxTextProvider(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        /// <summary>
        /// The resource name is the non-empty keys joined with dots; with empty namespace and type
        /// keys it is the name alone.
        /// </summary>
        public string GetText(string namespaceKey, string typeKey, string name)
        {
            var key = string.Join(".", new[] { namespaceKey, typeKey, name }.Where(x => !string.IsNullOrEmpty(x)));
            return _resourceManager.GetString(key, CurrentLanguage);
        }
    }
}
