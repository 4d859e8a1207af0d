// Stand-in for Prism's region manager (Prism.Regions): a view type registered for a region name fills the ContentControl
// marked with that RegionName, whichever of the two comes first; views are resolved through the ServiceLocator.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class RegionManager : IRegionManager
    {
        private static readonly Dictionary<string, Type> Views = new Dictionary<string, Type>();
        private static readonly Dictionary<string, ContentControl> Regions = new Dictionary<string, ContentControl>();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentControl control) || e.NewValue == null) return;
            Regions[(string)e.NewValue] = control;
            Fill((string)e.NewValue);
        }

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            Views[regionName] = viewType;
            Fill(regionName);
        }

        private static void Fill(string regionName)
        {
            if (Views.TryGetValue(regionName, out var viewType) && Regions.TryGetValue(regionName, out var control))
                control.Content = ServiceLocator.Current.GetInstance(viewType);
        }
    }
}
