// The namespace is imported by AppStoreLinkInstantiator.cs and GamersNetworkInstantiator.cs; no type
// from it is used.
namespace TordeRel.EventService
{
}
