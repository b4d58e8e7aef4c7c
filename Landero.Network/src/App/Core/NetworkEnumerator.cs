/*
 * Walks the network resource tree through the WNet enumeration functions and collects the remote
 * names of entries whose display type equals the one asked for. The constructor does all the work:
 * it starts a recursive Enumerate from a fresh NetResource, and each level opens its own handle
 * and reads entries one by one. Every entry whose usage has the Write flag is descended into.
 * GetCount and GetEnumerator only read the finished list afterwards.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace App.Core
{
  internal class NetworkEnumerator : IEnumerable
  {
    // Spelled as the stand-in libmpr.so is named: a compiled program loads this plug-in from bytes, where the dllmap of
    // Landero.Network.dll.config never applies, and Mono looks for lib<name>.so with the case written here.
    [DllImport("mpr.dll", EntryPoint = "WNetOpenEnumA")]
    private static extern WNetStatus WNetOpenEnum(StepKind scope, Priority resourceType, AccessFlags usage, NetResource resource, out IntPtr handle);

    /// <summary>
    /// Releases a handle opened by WNetOpenEnum; each successful open in Enumerate is paired with
    /// one close.
    /// </summary>
    [DllImport("mpr.dll", EntryPoint = "WNetCloseEnum")]
    private static extern WNetStatus WNetCloseEnum(IntPtr handle);

    /// <summary>
    /// The count and bufferSize arguments are in/out, so the call may change them.
    /// </summary>
    [DllImport("mpr.dll", EntryPoint = "WNetEnumResourceA")]
    private static extern WNetStatus WNetEnumResource(IntPtr handle, ref uint count, IntPtr buffer, ref uint bufferSize);

    /// <summary>
    /// Filled only while the constructor runs. It holds strings, or null if an entry had no remote
    /// name.
    /// </summary>
    private ArrayList items = new ArrayList();

    public int GetCount() => this.items.Count;

    private void Enumerate(NetResource resource, StepKind scope, Priority resourceType, AccessFlags usage, JobState displayType)
    {
      // Each recursion level allocates its own 16384-byte buffer and frees it at the end, even
      // when the open fails.
      uint size = 16384;
      IntPtr buffer = Marshal.AllocHGlobal((int) size);
      IntPtr handle = IntPtr.Zero;
      WNetStatus status;
      // Only the first structure in the buffer is read, so one entry is requested per call.
      uint count = 1;
      // resource is the parent container. Its fields are whatever the previous entry left in it,
      // because the same object is refilled and passed down.
      status = WNetOpenEnum(scope, resourceType, usage, resource, out handle);
      if (status == WNetStatus.NoError)
      {
        do
        {
          status = WNetEnumResource(handle, ref count, buffer, ref size);
          if (status == WNetStatus.NoError)
          {
            // Overwrites the existing resource object in place rather than allocating a new one
            // per entry.
            Marshal.PtrToStructure<NetResource>(buffer, resource);
            if (resource.DisplayType == displayType)
              this.items.Add((object) resource.RemoteName);
            // Recursion uses the just-read entry as the parent. After it returns, resource holds
            // the last child read, but the loop continues from its own handle.
            if ((resource.Usage & AccessFlags.Write) == AccessFlags.Write)
              this.Enumerate(resource, scope, resourceType, usage, displayType);
          }
          else if (status != WNetStatus.NoMoreItems)
            break;
        }
        while (status != WNetStatus.NoMoreItems);
        // Any status other than NoError or NoMoreItems breaks out of the loop, and the handle is
        // still closed here.
        WNetCloseEnum(handle);
      }
      Marshal.FreeHGlobal(buffer);
    }

    public NetworkEnumerator(StepKind scope, Priority resourceType, AccessFlags usage, JobState displayType)
    {
      NetResource resource = new NetResource();
      this.Enumerate(resource, scope, resourceType, usage, displayType);
    }

    public IEnumerator GetEnumerator() => this.items.GetEnumerator();

    /// <summary>
    /// Sequential layout mirrors the native structure, so field order and types must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private class NetResource
    {
      public StepKind Scope;
      public Priority ResourceType;
      public JobState DisplayType;
      public AccessFlags Usage;
      public string LocalName;
      public string RemoteName;
      public string Comment;
      public string Provider;
    }

    /// <summary>
    /// Only these two results are told apart. Every other value ends the current level's loop.
    /// </summary>
    private enum WNetStatus
    {
      NoError = 0,
      NoMoreItems = 259,
    }
  }
}
