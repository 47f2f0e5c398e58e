/*
 * Immutable pair of a group ID and a group name, both fixed at construction and exposed read-only.
 */
namespace DaltaNor.ViewModels
{
  public class DirFile
  {
    private readonly string _groupID;

    private readonly string _groupName;

    public DirFile(string groupID, string groupName)
    {
      _groupID = groupID;
      _groupName = groupName;
    }

    public string GroupID => _groupID;

    public string GroupName => _groupName;
  }
}
