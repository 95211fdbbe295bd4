// Namespaces of the larger program that the files import; their types are not part of these scripts.
namespace Architecture.UIControllers { }
namespace LTUnityUIAssistTools.UIAnimation { }
namespace LTUnityUIAssistTools.UICommon { }
namespace LTUnityUIAssistTools.UIUtils { }
namespace Saving { }
namespace SmartPatches { }
namespace zFrame.CreatureSystem { }
namespace Union.UI { }
namespace UnityEngine.Pay { }
