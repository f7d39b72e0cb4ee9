// Stands in for SimpleJSON: only its namespace, which GameController imports (a namespace needs a type).
namespace SimpleJSON
{
    public abstract class JSONNode
    {
    }
}
