/*
 * Checks PathLocker's static drive locks, which are held under a task name. The holder may lock
 * again, another task is refused and told who holds the drive, and only the holder's UnlockPath or
 * UnlockPaths frees it.
 */
using PelvaNia.Framework;
using Xunit;

namespace PelvaNia.Tests.BurnSupport
{
    /// <summary>The drive lock that CommonBurnDlg.TryLockPath and HandleEjectButtonClick take and give up.</summary>
    public class PathLockerTests
    {
        [Fact]
        public void ADriveHeldByOneTaskIsRefusedToAnotherUntilItsHolderReleasesIt()
        {
            const string drive = @"Q:\BurnSupportTest\";
            string holder;
            Assert.True(PathLocker.LockPath("audio-cd", drive, out holder));
            // Locking again under the same name succeeds.
            Assert.True(PathLocker.LockPath("audio-cd", drive, out holder));

            Assert.False(PathLocker.LockPath("jukebox", drive, out holder));
            Assert.Equal("audio-cd", holder);

            // Only the holder can release the lock.
            PathLocker.UnlockPath("jukebox", drive);
            Assert.False(PathLocker.LockPath("jukebox", drive, out holder));

            PathLocker.UnlockPath("audio-cd", drive);
            Assert.True(PathLocker.LockPath("jukebox", drive, out holder));
            PathLocker.UnlockPaths("jukebox");
            Assert.False(PathLocker.IsPathLocked(drive, out holder));
        }
    }
}
