/*
 * Exposes a .NET Stream through the COM IStream interface. Reads, writes and seeks go straight to
 * the wrapped stream, and byte counts or positions go back through the optional output pointers
 * that COM callers supply. The other IStream members throw NotImplementedException, so a caller
 * that relies on them gets an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;

namespace PrintPreview
{
   internal class StreamWrapper : IStream
   {
      #region Private Variables 
      private Stream stream;
      #endregion
      public StreamWrapper(Stream stream)
      {
         if (stream == null)
         {
            Logger.Error("stream cannot be null");
         }
         this.stream = stream;
      }
      #region IStream Members
      public void Read(byte[] pv, int cb, IntPtr pcbRead)
      {
         // Always fills pv from index 0 and may read fewer than cb bytes; at the end of the stream
         // bytesRead is 0, and 0 is reported.
         int bytesRead = stream.Read(pv, 0, cb);
         // COM callers may pass a null pointer when they do not want the count, so it is written
         // only when non-null.
         if (pcbRead != IntPtr.Zero)
         {
            if (bytesRead > 0)
            {
               Marshal.WriteInt32(pcbRead, bytesRead);
            }
            else
            {
               Marshal.WriteInt32(pcbRead, 0);
            }
         }
      }
      public void Write(byte[] pv, int cb, IntPtr pcbWritten)
      {
         // Reports cb as written, since Stream.Write either writes all the bytes or throws.
         stream.Write(pv, 0, cb);
         if (pcbWritten != IntPtr.Zero)
            Marshal.WriteInt32(pcbWritten, cb);
      }
      public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
      {
         // The cast works because COM's seek origins 0, 1 and 2 (set, current, end) match
         // SeekOrigin Begin, Current and End.
         long pos = stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
         // The new position goes back as a 64-bit value, and only when the pointer is non-null.
         if (plibNewPosition != IntPtr.Zero)
            Marshal.WriteInt64(plibNewPosition, pos);
      }
      public void Clone(out IStream ppstm)
      {
         throw new NotImplementedException("Clone() is not implemented");
      }
      public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
      {
         throw new NotImplementedException("Stat() is not implemented");
      }
      public void Commit(int grfCommitFlags)
      {
         throw new NotImplementedException("Commit() is not implemented");
      }
      public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
      {
         throw new NotImplementedException("CopyTo() is not implemented");
      }
      public void LockRegion(long libOffset, long cb, int dwLockType)
      {
         throw new NotImplementedException("LockRegion is not implemented");
      }
      public void Revert()
      {
         throw new NotImplementedException("Revert() is not implemented");
      }
      public void SetSize(long libNewSize)
      {
         throw new NotImplementedException("SetSize() is not implemented");
      }
      public void UnlockRegion(long libOffset, long cb, int dwLockType)
      {
         throw new NotImplementedException("UnlockRegion is not implemented");
      }
      #endregion
      public Stream GetStream()
      {
         return this.stream;
      }
   }
}
