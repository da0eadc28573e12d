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

    /// <summary>
    /// The source of the texts that views bind to; no view binds here.
    /// </summary>
    public interface IMvxLanguageBinder
    {
    }

    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        public MvxLanguageBinder(string namespaceName, string typeName)
        {
        }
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
