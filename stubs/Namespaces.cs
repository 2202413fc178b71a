// Stand-in: empty namespaces for outside packages that using-directives name and nothing calls.
namespace com.ootii.Messages { }
namespace com.ootii.Actors { }
namespace com.ootii.Actors.LifeCores { }
namespace SimpleJSON { }
namespace Pathfinding { }
namespace UnityEngine.UI.Extensions { }
namespace DG.Tweening.Plugins.Options { }
namespace nasgar.util { }
