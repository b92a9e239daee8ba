// Stand-in for Prism.Regions (Prism.Wpf), which NuGet does not serve here: only the members the program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]

namespace Prism.Regions
{
    public interface IRegionManager
    {
        /// <summary>Shows a view of the given type in the region as soon as the region exists.</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        /// <summary>Shows the view registered for navigation under the name, "Name?key=value" passing parameters.</summary>
        void RequestNavigate(string regionName, string source);
    }

    /// <summary>Implemented by a view or its view model to take part in navigation.</summary>
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    /// <summary>Parameters of a navigation; a missing key gives null.</summary>
    public class NavigationParameters
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return values.TryGetValue(key, out var value) ? value : null; }
            set { values[key] = value; }
        }
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public NavigationParameters Parameters { get; }
    }

    /// <summary>KeepAlive false drops the view from its region when another view is navigated to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegionMemberLifetimeAttribute : Attribute
    {
        public bool KeepAlive { get; set; } = true;
    }

    /// <summary>Regions are ContentControls named with the attached property RegionName.</summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                new PropertyMetadata(null, RegionNameChanged));

        /// <summary>
        /// Region names set in XAML reach only the RegionManager made last, through this field;
        /// Prism instead finds the manager attached to the element tree that holds the region.
        /// </summary>
        private static RegionManager current;

        private readonly IUnityContainer container;
        private readonly Dictionary<string, ContentControl> regions = new Dictionary<string, ContentControl>();
        private readonly Dictionary<string, List<object>> views = new Dictionary<string, List<object>>();
        private readonly Dictionary<string, List<Type>> pendingViewTypes = new Dictionary<string, List<Type>>();

        public RegionManager(IUnityContainer container)
        {
            this.container = container;
            current = this;
        }

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        private static void RegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a ContentControl becomes a region, and only once a RegionManager exists; Prism
            // also adapts ItemsControl and Selector.
            if (current != null && d is ContentControl host && e.NewValue is string name)
            {
                current.AddRegion(name, host);
            }
        }

        private void AddRegion(string name, ContentControl host)
        {
            regions[name] = host;
            views[name] = new List<object>();
            if (pendingViewTypes.TryGetValue(name, out var types))
            {
                pendingViewTypes.Remove(name);
                types.ForEach(type => AddView(name, container.Resolve(type)));
            }
        }

        private void AddView(string regionName, object view)
        {
            views[regionName].Add(view);
            if (regions[regionName].Content == null)
            {
                regions[regionName].Content = view;
            }
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (regions.ContainsKey(regionName))
            {
                AddView(regionName, container.Resolve(viewType));
            }
            else
            {
                if (!pendingViewTypes.ContainsKey(regionName))
                {
                    pendingViewTypes[regionName] = new List<Type>();
                }
                pendingViewTypes[regionName].Add(viewType);
            }
            return this;
        }

        /// <summary>
        /// Navigation runs at once, with no result callback and no IConfirmNavigationRequest step,
        /// unlike Prism.
        /// </summary>
        public void RequestNavigate(string regionName, string source)
        {
            var parts = source.Split(new[] { '?' }, 2);
            var parameters = new NavigationParameters();
            if (parts.Length == 2)
            {
                foreach (var pair in parts[1].Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var keyValue = pair.Split(new[] { '=' }, 2);
                    parameters[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length == 2 ? Uri.UnescapeDataString(keyValue[1]) : "";
                }
            }
            var context = new NavigationContext(parameters);
            var host = regions[regionName];
            var regionViews = views[regionName];

            var target = regionViews.FirstOrDefault(view => view.GetType().Name == parts[0]
                && NavigationAwareParts(view).All(aware => aware.IsNavigationTarget(context)));

            var active = host.Content;
            if (active != null)
            {
                NavigationAwareParts(active).ForEach(aware => aware.OnNavigatedFrom(context));
                if (active != target && !KeepAlive(active))
                {
                    regionViews.Remove(active);
                }
            }

            if (target == null)
            {
                target = container.Resolve(typeof(object), parts[0]);
                regionViews.Add(target);
            }
            host.Content = target;
            NavigationAwareParts(target).ForEach(aware => aware.OnNavigatedTo(context));
        }

        private static List<INavigationAware> NavigationAwareParts(object view)
        {
            var parts = new List<INavigationAware>();
            if (view is INavigationAware viewAware)
            {
                parts.Add(viewAware);
            }
            if ((view as FrameworkElement)?.DataContext is INavigationAware viewModelAware)
            {
                parts.Add(viewModelAware);
            }
            return parts;
        }

        /// <summary>
        /// Only the attribute counts, read from the view before its view model; Prism also honours
        /// IRegionMemberLifetime.
        /// </summary>
        private static bool KeepAlive(object view)
        {
            var viewModel = (view as FrameworkElement)?.DataContext;
            var attribute = view.GetType().GetCustomAttribute<RegionMemberLifetimeAttribute>()
                ?? viewModel?.GetType().GetCustomAttribute<RegionMemberLifetimeAttribute>();
            return attribute?.KeepAlive ?? true;
        }
    }
}
