// Stand-in for the RVP vehicle package: GameplayScriptHandler imports its namespace and calls
// nothing in it.
namespace RVP
{
}
