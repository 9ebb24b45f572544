namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = Host.FromEnvironment();
            host.Start(args.Length > 0 ? args[0] : "Title");
        }
    }
}
