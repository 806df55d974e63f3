// Namespaces that the scripts import but that hold none of their types.
namespace Sound { }
namespace Players { }
namespace Sky { }
namespace Elite.PlayerProfile { }
namespace SolriMex.Extension { }
