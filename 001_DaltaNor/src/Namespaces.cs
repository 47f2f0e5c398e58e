// Namespaces that files import (HomeMenuViewModel, ConfigDetailViewModel, ProgramUpdateViewModel,
// CalCheckDetailViewModel, EnumItemViewModel, EnumPopupViewModel) while using none of their types;
// each needs one type to exist.
namespace DaltaNor.Models { internal static class NamespaceMarker { } }
namespace DaltaNor.Library { internal static class NamespaceMarker { } }
namespace DaltaNor.ConvertResource { internal static class NamespaceMarker { } }
namespace Utils { internal static class NamespaceMarker { } }
