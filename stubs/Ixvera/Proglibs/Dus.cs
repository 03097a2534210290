// Stand-in for the controller's trace library: only the calls that Flogserver makes.
using System;
using System.Runtime.CompilerServices;

namespace Ixvera.Proglibs.Dus
{
    public static class Dus
    {
        public static void Trace2(string message, [CallerMemberName] string member = "")
        {
            Console.WriteLine($"{Defines.ModuleName} {member}: {message}");
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new Exception(message);
            }
        }
    }
}
