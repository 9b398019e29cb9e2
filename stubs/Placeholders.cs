// Placeholders: the plugin names these namespaces in usings only, so each holds one empty type.
namespace RoR2.UI
{
    public class Placeholder { }
}

namespace UnityEngine.UI
{
    public class Placeholder { }
}

namespace UnityEngine.Networking
{
    public class Placeholder { }
}

namespace UnityEngine.Events
{
    public class Placeholder { }
}

namespace R2API.Networking.Interfaces
{
    public class Placeholder { }
}
