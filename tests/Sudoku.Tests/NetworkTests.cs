/*
 * Plays a networked game between two copies of the program, a host that listens and a guest that
 * connects. Each copy is a Player in its own AppDomain with its own UI thread. Every step acts
 * through one copy's forms. Player.Eventually then polls until the other side shows the effect,
 * because messages cross the loopback connection asynchronously. The finally blocks close both
 * copies and unload their domains whether or not the test failed.
 */
using System;
using System.Drawing;
using Xunit;

namespace Sudoku.Tests
{
    /// <summary>
    /// The network game between two copies of the program over loopback: this one hosts,
    /// the other runs in an AppDomain of its own and joins "localhost".
    /// </summary>
    public class NetworkTests
    {
        [Fact]
        public void TwoPlayersJoinPlayInTurnChatPassAndDisconnect()
        {
            Player host = Player.InNewDomain("Host");
            Player guest = Player.InNewDomain("Guest");
            try
            {
                host.OpenMultiplayer(true);
                host.Click("LISTEN");
                // Once listening, the host lists itself in the first player slot.
                Player.Eventually(() => host.Players[0] == "Host", "the host is the first player");
                guest.OpenMultiplayer(false);
                guest.Connect("");
                Player.Eventually(() => host.Players[1] == "Guest", "the guest is listed");
                // The guest's console text is matched word for word as the sign that it has
                // connected.
                Player.Eventually(() => guest.Console.Contains("Udało podłączyć się do serwera."), "the guest is connected");

                host.Click("START");
                Player.Eventually(() => host.InGame && guest.InGame, "both play");
                Assert.Equal(host.Board, guest.Board);
                Player.Eventually(() => host.Turn != null && host.Turn == guest.Turn, "both know the turn");
                // Either player may get the first turn, so the roles are taken from what the host
                // reports.
                Player mover = host.Turn == "Host" ? host : guest;
                Player other = mover == host ? guest : host;
                string moverName = host.Turn, otherName = mover == host ? "Guest" : "Host";
                Player.Eventually(() => other.Message == "Turn: " + moverName, "the turn is shown");

                Point cell = mover.FreeCell();
                // The player without the turn must be refused on the same cell before the mover
                // places it.
                Assert.False(other.Place(cell));
                Assert.True(mover.Place(cell));
                Player.Eventually(() => other.Board == mover.Board, "the move stands on the other board");
                Player.Eventually(() => other.Turn == otherName && mover.Turn == otherName, "the turn passes");
                // The other player's scores table lists the mover's score, which must be positive
                // after one correct move.
                Player.Eventually(() => other.ScoresTable == mover.Scores.ToString(), "the scores table shows the mover's score");
                Assert.True(mover.Scores > 0);

                other.Say("hello");
                // The chat boxes must hold exactly this single line, prefixed with the sender's
                // name.
                Player.Eventually(() => host.Chat == otherName + ": hello" && guest.Chat == otherName + ": hello", "the chat line on both");

                other.Click("PASS");
                Player.Eventually(() => host.Turn == moverName && guest.Turn == moverName, "PASS gives the turn on");

                guest.Disconnect();
                Player.Eventually(() => guest.Single, "the guest plays alone again");
            }
            finally
            {
                Player.Stop(guest);
                host.Disconnect();
                Player.Stop(host);
            }
        }

        [Fact]
        public void AFifthPlayerIsRefused()
        {
            Player host = Player.InNewDomain("Host");
            Player guest = Player.InNewDomain("Guest");
            try
            {
                host.OpenMultiplayer(true);
                host.Click("LISTEN");
                // Three extra clients join from the host's domain and fill slots 2 to 4.
                for (int i = 2; i <= 4; i++)
                    Assert.True(host.Subscribe("P" + i));
                Player.Eventually(() => host.Players[3] == "P4", "four players");

                guest.OpenMultiplayer(false);
                // The guest uses the server picked from the found list rather than the text box
                // and, as the fifth player, must be refused.
                guest.ConnectFound("localhost");
                Player.Eventually(() => guest.Console.Contains("Serwer odmawia połączenia."), "the fifth is refused");
                Assert.Equal(new[] { "Host", "P2", "P3", "P4" }, host.Players);
                guest.Click("CANCEL");
                host.Click("CANCEL");
                // Cancelling on the host puts it back in single-player mode.
                Assert.True(host.Single);
            }
            finally
            {
                Player.Stop(guest);
                Player.Stop(host);
            }
        }
    }
}
