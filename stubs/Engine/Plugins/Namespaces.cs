// Stand-in namespaces that the game's files import without using anything from them.
namespace Gpm.Ui { internal class Placeholder { } }
namespace Cysharp.Threading.Tasks { internal class Placeholder { } }
namespace FrameworkDesign { internal class Placeholder { } }
namespace UnityEngine.Networking { internal class Placeholder { } }
namespace UnityEngine.Playables { internal class Placeholder { } }
namespace UnityEngine.Profiling { internal class Placeholder { } }
namespace DG.Tweening.Plugins.Options { internal class Placeholder { } }
