// The key to the singletons' constructors (ServiceLayer, RemoteService, Localization, Server …):
// each one's own static getter makes it with new Accessor().
[System.Serializable]
public class Accessor
{
}
