// Namespaces that the snap-in's files name in using directives although none of their types is
// used; declared here so that those directives resolve.
namespace SnapDriveSnapIn.Dialog { }
namespace SnapDriveSnapIn.Properties { }
namespace SnapDriveSnapIn.IntegratedReporting { }
namespace SnapDriveSnapIn.CustomControls { }
namespace SnapDriveSnapin.Resources { }
namespace Snap { }
namespace SnapManagerInstaller { }
namespace SDUIEventHandler { }
namespace DataCollectionEngine { }
namespace BaseControlLibrary { }
namespace AdaptorGateway { }
namespace SDManagedAdaptor { }
namespace Galdalor.Resource.SnapBranding.StringConstants { }
