// Stand-in for outside libraries the game's files only name in a `using`: each namespace needs one type to exist.
namespace EnhancedUI.EnhancedScroller
{
    internal class Placeholder { }
}

namespace EnhancedScrollerDemos.GridSelection
{
    internal class Placeholder { }
}

namespace SimpleJSON
{
    internal class Placeholder { }
}

namespace TJGsaSimpleJSON
{
    internal class Placeholder { }
}
