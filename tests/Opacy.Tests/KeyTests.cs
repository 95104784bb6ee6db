/*
 * Checks a Key built with "Opacy": a password made from a folder's creation time matches that
 * exact time only, and the trial and validity checks accept a term still open and refuse an ended
 * one.
 */
using System;
using System.IO;
using Xunit;

namespace Opacy.Tests
{
	public class KeyTests : UiTest
	{
		[Fact]
		public void PasswordOfAFolderMatchesOnlyItsCreationTime()
		{
			Key key = new Key("Opacy");
			DirectoryInfo di = new DirectoryInfo(Dir);
			string pw = key.CreatePassWord(di, 2);
			Assert.True(key.CompareDateTime(pw, 2, di.CreationTime));
			Assert.False(key.CompareDateTime(pw, 2, di.CreationTime.AddMinutes(1)));
			Assert.True(key.CompareCipher(pw, 2, key.CreatePassWord(di, 2), 2));
		}

		[Fact]
		public void WrongPasswordAndEndedTermsAreRefused()
		{
			Key key = new Key("Opacy");
			Assert.False(key.IsPassWordRight("ABCDEFGH"));
			Assert.True(key.IsInTrialTerm(int.MaxValue));
			Assert.False(key.IsInTrialTerm(-1));
			Assert.True(key.IsInValidityTerm(DateTime.Now.AddDays(1)));
			Assert.False(key.IsInValidityTerm(DateTime.Now.AddDays(-1)));
			// The wrong password and the accepted terms raise no dialog, so Seen holds only the
			// two refusals, the trial one first.
			Assert.Equal(2, Seen.Count);
			Assert.Equal("お侘び: 試用期間が終了しました。", Seen[0]);
			Assert.StartsWith("お侘び: Opacyはバージョンの有効期限切れです、", Seen[1]);
		}
	}
}
