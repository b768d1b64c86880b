using System;
using System.IO;

namespace Norlebex.General.Logging.IO
{
    /// <summary>
    /// A writable file stream that rolls over by size: the full file becomes the first backup
    /// (name.1, older ones move up to name.N and the oldest is dropped) and a new file is started.
    /// </summary>
    public class RollingFileStream : Stream
    {
        private readonly string _fileName;
        private readonly long _maxFileLength;
        private readonly int _maxBackupFileCount;
        private readonly FileMode _mode;
        private readonly FileShare _share;
        private readonly bool _canSplitData;
        private FileStream _stream;

        /// <param name="canSplitData">If true, a write that reaches the size limit is split and continues in a new file.</param>
        public RollingFileStream(string fileName, long maxFileLength, int maxBackupFileCount, FileMode mode, FileShare share, bool canSplitData)
        {
            _fileName = fileName.ArgumentNotNullOrEmpty(nameof(fileName));
            _maxFileLength = maxFileLength;
            _maxBackupFileCount = maxBackupFileCount;
            _mode = mode;
            _share = share;
            _canSplitData = canSplitData;
            _stream = Open();
        }

        public override bool CanRead => false;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => _stream.Length;

        public override long Position
        {
            get => _stream.Position;
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Closes the current file, shifts the backups and opens a new, empty file.
        /// </summary>
        public void BackupAndResetStream()
        {
            _stream.Dispose();
            if (_maxBackupFileCount > 0)
            {
                File.Delete(BackupName(_maxBackupFileCount));
                for (var i = _maxBackupFileCount - 1; i >= 1; i--)
                {
                    if (File.Exists(BackupName(i)))
                    {
                        File.Move(BackupName(i), BackupName(i + 1));
                    }
                }
                File.Move(_fileName, BackupName(1));
            }
            else
            {
                File.Delete(_fileName);
            }
            _stream = Open();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            while (_canSplitData && count > 0 && _stream.Position + count > _maxFileLength)
            {
                var part = (int)Math.Max(0, _maxFileLength - _stream.Position);
                _stream.Write(buffer, offset, part);
                offset += part;
                count -= part;
                BackupAndResetStream();
            }
            _stream.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            _stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }

        private FileStream Open()
        {
            return new FileStream(_fileName, _mode, FileAccess.Write, _share);
        }

        private string BackupName(int index)
        {
            return _fileName + "." + index;
        }
    }
}
