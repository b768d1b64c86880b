/*
 * A StreamWriter over a RollingFileStream that, when data may not be split, rolls to a fresh file
 * before a write that would push the current file past its maximum length, so each entry lands
 * whole in one file. The factory opens the stream in Append mode with ReadWrite sharing.
 */
using System.IO;

namespace Norlebex.General.Logging.IO
{
    public class RollingFileStreamWriter : StreamWriter
    {
        readonly bool _canSplitData;
        readonly long _maxFileLength;

        public static RollingFileStreamWriter CreateRollingFileStreamWriter(string fileName, long maxFileLength, int maxBackupFileCount, bool canSplitData)
        {
            // AutoFlush pushes each write straight to the stream, so BaseStream.Position counts
            // every byte written so far when the next quota check runs.
            return new RollingFileStreamWriter(new RollingFileStream(fileName, maxFileLength, maxBackupFileCount, FileMode.Append, FileShare.ReadWrite, canSplitData), canSplitData, maxFileLength) { AutoFlush = true };
        }

        private RollingFileStreamWriter(RollingFileStream stream, bool canSplitData, long maxFileLength)
            : base(stream)
        {
            _canSplitData = canSplitData;
            _maxFileLength = maxFileLength;
        }

        public override void Write(string value)
        {
            RollFileIfEntryExceedsFileQuota(value);

            base.Write(value);
        }

        public override void WriteLine(string value)
        {
            RollFileIfEntryExceedsFileQuota(value);

            base.WriteLine(value);
        }

        private bool LogEntryExceedsFileQuota(string logEntry)
        {
            // Counts the entry's bytes in the writer's encoding plus the bytes already in the
            // file, e.g. position 990 plus a 20-byte entry against a limit of 1000 gives 1010 >
            // 1000, so the file is rolled.
            return this.Encoding.GetBytes(logEntry).Length + BaseStream.Position > _maxFileLength;
        }

        private void RollFileIfEntryExceedsFileQuota(string logEntry)
        {
            // When splitting is allowed, no check is made here and the entry is written as is.
            if (!_canSplitData)
            {
                if (LogEntryExceedsFileQuota(logEntry))
                {
                    (BaseStream as RollingFileStream)?.BackupAndResetStream();
                }
            }
        }
    }
}
