// Namespaces that the scripts import but that hold none of their types.
namespace Sound { }
