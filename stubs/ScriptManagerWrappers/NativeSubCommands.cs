// Stand-in for the game's native sub-command object: a page of executable memory below 2 GB holding
// the object, its function table and, at offset 0x84 of that table, a jump to a managed handler.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ScriptManagerWrappers
{
	public class NativeSubCommands
	{
		[UnmanagedFunctionPointer(CallingConvention.ThisCall)]
		private delegate byte SubCommandHandler(IntPtr self, uint cmd, uint p1, uint p2, uint p3, byte p4, byte p5);

		[DllImport("libc")]
		private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

		private const int PROT_READ_WRITE_EXEC = 7;
		private const int MAP_PRIVATE_ANONYMOUS = 0x22;

		// Each call as { cmd, p1, p2, p3, p4, p5 }.
		public List<uint[]> Calls { get; } = new List<uint[]>();

		// The byte each call returns.
		public byte Result { get; set; }

		public RefTargetWrapper Wrapper { get; }

		public NativeSubCommands()
		{
			_handler = handle;
			long target = Marshal.GetFunctionPointerForDelegate(_handler).ToInt64();
			IntPtr page = mmap(new IntPtr(0x10000000), new UIntPtr(4096), PROT_READ_WRITE_EXEC, MAP_PRIVATE_ANONYMOUS, -1, IntPtr.Zero);
			IntPtr table = page + 0x100;
			IntPtr code = page + 0x200;
			Marshal.WriteInt32(page, table.ToInt32());
			Marshal.WriteInt32(table + 0x84, code.ToInt32());
			if (RuntimeInformation.ProcessArchitecture == Architecture.Arm64)
			{
				// ldr x16, #8; br x16; then the 8-byte target.
				Marshal.WriteInt32(code, 0x58000050);
				Marshal.WriteInt32(code + 4, unchecked((int)0xd61f0200));
				Marshal.WriteInt64(code + 8, target);
			}
			else
			{
				// movabs rax, target; jmp rax.
				Marshal.WriteInt16(code, unchecked((short)0xB848));
				Marshal.WriteInt64(code + 2, target);
				Marshal.WriteInt16(code + 10, unchecked((short)0xE0FF));
			}
			Wrapper = new RefTargetWrapper { pRefTarget = page };
		}

		private byte handle(IntPtr self, uint cmd, uint p1, uint p2, uint p3, byte p4, byte p5)
		{
			Calls.Add(new uint[] { cmd, p1, p2, p3, p4, p5 });
			return Result;
		}

		// Kept referenced so that the function pointer stays valid.
		private readonly SubCommandHandler _handler;
	}
}
