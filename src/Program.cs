using System;
using DDTLauncher;

namespace d2dwinform
{
    static class Program
    {
        static void Main(string[] args)
        {
            ApplicationWeb.CheckAccount();
            ApplicationWeb.EndDebuggers();
            Console.WriteLine(ApplicationWeb.RandomKey(int.Parse(args[0]), args[1], args[2]));
        }
    }
}
