/*
 * Shows a license text read from an embedded resource, and when its OK command runs, switches the
 * home page's detail to the licensing page.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using DaltaNor.DependencyObjects;
using DaltaNor.TextResources;
using DaltaNor.Views;
using Xamarin.Forms;

namespace DaltaNor.ViewModels
{
  public class EulaSamsungViewModel : BaseMenuPageViewModel
  {
    #region Constructor

    public EulaSamsungViewModel()
    {
      OkCommand = new Command(Accept);
    }

    #endregion

    private static void Accept()
    {
      HomePage.Instance.SetDetailPage(HomePage.MenuPages.Licensing);
    }

    #region Properties / Fields

    /// <summary>
    /// Re-reads and re-decodes the resource on every get; the reader disposes the stream when done.
    /// </summary>
    public string EulaSamsungText
    {
      get
      {
        using (var reader = new StreamReader(GetEmbeddedResourceStream(TextResource.SamsungEulaFileID)))
        {
          return reader.ReadToEnd();
        }
      }
    }

    public override GridLength MainBodyHeight
    {
      get { return new GridLength(.88, GridUnitType.Star); }
    }

    #endregion

    #region ICommands

    public ICommand OkCommand { get; private set; }

    #endregion

    #region Methods

    private static Stream GetEmbeddedResourceStream(string resourceFileName)
    {
      var assembly =
        typeof(EulaSamsungViewModel).GetTypeInfo().Assembly;
      var resourceNames = assembly.GetManifestResourceNames();
      // Resources are matched by the end of their name, ignoring case, so a name like
      // Prefix.File.txt matches File.txt. Single throws if no name or more than one name matches.
      var resources =
        resourceNames.Where(x => x.EndsWith(resourceFileName, StringComparison.CurrentCultureIgnoreCase)).ToArray();
      var stream = assembly.GetManifestResourceStream(resources.Single());
      return stream;
    }
    #endregion
  }
}
