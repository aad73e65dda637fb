// Namespaces of EduUtils that the games import and take nothing from.
namespace EduUtils.Audio { }
namespace EduUtils.Common.ThreadTracker { }
namespace EduUtils.Extensions.GameObjectExtension { }
namespace EduUtils.Extensions.MonoBehaviourExtension { }
namespace EduUtils.Locale { }
namespace EduUtils.Logging { }
namespace EduUtils.Model { }
namespace EduUtils.Scene { }
namespace EduUtils.ThreadTracker { }
namespace EduUtils.UI { }
namespace EduUtils.Visual.Animation { }
namespace EduUtils.Visual.UITK { }
namespace EduUtils.Visual.VideoPlayerProj { }
