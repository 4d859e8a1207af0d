// Stand-in for Prism's XAML namespace http://prismlibrary.com/ (prism:PrismApplication, prism:RegionManager.RegionName).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
