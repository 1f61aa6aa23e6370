// Stand-in for Prism's assembly attributes: maps the XAML namespace http://prismlibrary.com/ to the
// stub's Prism.Unity namespace, so App.xaml can use prism:PrismApplication as its root.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]
