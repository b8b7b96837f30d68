// Stand-in for the PlayPhone MultiNet leaderboard and sign-in service. No server is reached: the
// player is signed out until Init and signed in after; scores are printed.
using System;

namespace PlayPhone.MultiNet
{
    public static class MNDirect
    {
        static bool signedIn;
        static int gameSetId;

        public static bool IsUserLoggedIn() => signedIn;

        public static void Init(int gameId, string gameSecret)
        {
            signedIn = true;
            Console.WriteLine("MultiNet: set up, player signed in");
        }

        public static void SetDefaultGameSetId(int id) => gameSetId = id;

        public static void PostGameScore(long score) => Console.WriteLine($"MultiNet: score {score} posted on board {gameSetId}");

        public static void ExecAppCommand(string command, string param) => Console.WriteLine($"MultiNet: {command} {param}");
    }

    public static class MNDirectButton
    {
        public static void InitWithLocation(int location) { }
        public static void Show() => Console.WriteLine("MultiNet: button shown");
        public static void Hide() => Console.WriteLine("MultiNet: button hidden");
    }

    public static class MNDirectPopup
    {
        public static void Init(int actions) { }
        public static void SetActive(bool active) { }
    }

    public static class MNDirectUIHelper
    {
        public static void BindHostActivity() { }
        public static void ShowDashboard() => Console.WriteLine("MultiNet: dashboard shown");
    }
}
