namespace ObnoBex
{
    /// <summary>
    /// Gives the database password that every connection string ends with. The shipped database
    /// has none, so the value is empty.
    /// </summary>
    public static class PinHandler
    {
        public static string GetBpVal()
        {
            return "";
        }
    }
}
