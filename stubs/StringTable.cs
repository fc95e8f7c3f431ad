// Stand-in for the table of strings the shipped build hid: each call returns the id it was
// given, as text. Nothing is decoded.
namespace Localization
{
    public static class StringTable
    {
        public static string Get(int id) { return id.ToString(); }
        public static string GetString(int id) { return id.ToString(); }
        public static string Qt8DPbgXKS(int id) { return id.ToString(); }
    }
}
