/*
 * Checks KESTransaction's shot bookkeeping: AddHit and AddMiss append 1 or 0 to ShotOrder and
 * replace Flaps, and RemoveLastHitMiss undoes the last shot.
 */
using EQBiathlon;
using System;
using Xunit;

namespace Tests.Biathlon
{
    public class KESTransactionTests
    {
        [Fact]
        public void HitsAndMisses_CountShotsInOrderAndKeepTheLastFlaps()
        {
            var start = DateTime.Now;
            var transaction = new KESTransaction(true, 3) { LastAction = start };

            transaction.AddHit("01111");
            transaction.AddMiss("01111");
            transaction.AddHit("00111");

            Assert.Equal(3, transaction.Shots);
            Assert.Equal("101", transaction.ShotOrder);
            Assert.Equal("00111", transaction.Flaps);
            // For Flaps "00111", ToEQFlaps gives "11000", with each digit flipped.
            Assert.Equal("11000", transaction.ToEQFlaps());
            Assert.True(transaction.LastAction >= start);
            Assert.InRange(transaction.ActionTime.Value, TimeSpan.Zero, TimeSpan.FromSeconds(1));

            // the type 3 record takes back the last shot; without a shot it changes nothing
            transaction.RemoveLastHitMiss();
            Assert.Equal(2, transaction.Shots);
            Assert.Equal("10", transaction.ShotOrder);
            var empty = new KESTransaction(false, 1);
            // A transaction with no shots stays at zero rather than going negative.
            empty.RemoveLastHitMiss();
            Assert.Equal(0, empty.Shots);
        }
    }
}
