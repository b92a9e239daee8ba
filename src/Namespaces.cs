// Namespaces that files of the program import, though nothing in them is used yet.
namespace PelreNor.AccessControllerDefinitions { }
namespace PelreNor.Extentions { }
namespace PelreNor.Libraries.Hid.Firm { }
