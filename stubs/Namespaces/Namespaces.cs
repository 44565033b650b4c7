// Stand-in for outside libraries that src names in using directives but never uses (DOTween, SimpleJSON, Master Audio, PaperPlaneTools, Kalagaan): only their namespaces.
namespace DG.Tweening { internal static class Imported { } }
namespace SimpleJSON { internal static class Imported { } }
namespace DarkTonic.MasterAudio { internal static class Imported { } }
namespace PaperPlaneTools { internal static class Imported { } }
namespace Kalagaan { internal static class Imported { } }
namespace AppEvents { internal static class Imported { } }
namespace Common.Communication { internal static class Imported { } }
namespace FoodPacking { internal static class Imported { } }
namespace Loot { internal static class Imported { } }
namespace NetInterface { internal static class Imported { } }
namespace VO { internal static class Imported { } }
