/*
 * Resolves paths relative to the running executable, reports its file version, and calls a native
 * routine through a compiled thiscall stub. The directory properties build on each other, from the
 * executable's folder to data to data\scripts. executeSubCommand generates a DynamicMethod on its
 * first call, caches it in _execSubCommand, and reuses it afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using ScriptManagerWrappers;

namespace RadCapTools
{
	public class RCT_Utils
	{
		private RCT_Utils()
		{
		}

		public static string ExecutionDirectory
		{
			get
			{
				return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
			}
		}

		public static string DataDirectory
		{
			get
			{
				return ExecutionDirectory+"\\data";
			}
		}

		public static string ScriptsDirectory
		{
			get
			{
				return DataDirectory+"\\scripts";
			}
		}

		public static string GameVersion
		{
			get
			{
				return getGameVersion();
			}
		}

		public static string getAbsPath(string relPath)
		{
			return ExecutionDirectory+"\\"+relPath.Replace('/', '\\');
		}

		public static void addImportPath(string path)
		{
			string absPath = DataDirectory+"\\"+path.Replace('/', '\\');
			ScriptManagerManaged.Instance.Engine.AddToPath(absPath);
		}
		
		private static string getGameVersion()
		{
			FileVersionInfo exeInfo = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName);
			return exeInfo.FileVersion.Replace(',', '.').Replace(" ", "");
		}

		/// <summary>
		/// The short form supplies param3 = 0, param4 = 1 and param5 = 0.
		/// </summary>
		public static byte executeSubCommand(RefTargetWrapper subCommandsWrapper, uint cmd, uint param1, uint param2)
		{
			return executeSubCommand(subCommandsWrapper, cmd, param1, param2, 0, 1, 0);
		}

		public static byte executeSubCommand(RefTargetWrapper subCommandsWrapper, uint cmd, uint param1, uint param2, uint param3, byte param4, byte param5)
		{
			// The stub is generated only on first use; later calls go straight to the cached
			// delegate.
			if (_execSubCommand == null)
			{
				ScriptManagerManaged.Trace("Compiling executeSubCommand()");
				Type[] paramTypes = new Type[] { typeof(RefTargetWrapper), typeof(uint), typeof(uint), typeof(uint), typeof(uint), typeof(byte), typeof(byte) };
				// The signature mirrors ExecSubCommandDelegate so that CreateDelegate can bind it.
				DynamicMethod dm = new DynamicMethod("subCommand", typeof(byte), paramTypes, typeof(RCT_Utils).Module);
				ILGenerator il = dm.GetILGenerator(256);

				FieldInfo refTargetField = typeof(RefTargetWrapper).GetField("pRefTarget", BindingFlags.Public|BindingFlags.Instance);
				il.DeclareLocal(refTargetField.FieldType);
				// Loads the native pointer held in pRefTarget and keeps a copy in local 0; the
				// pushed value becomes the this argument.
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld, refTargetField);
				il.Emit(OpCodes.Stloc_0);
				il.Emit(OpCodes.Ldloc_0);

				// Pushes the six managed arguments after this, in declared order.
				il.Emit(OpCodes.Ldarg_1);
				il.Emit(OpCodes.Ldarg_2);
				il.Emit(OpCodes.Ldarg_3);
				il.Emit(OpCodes.Ldarg, 4);
				il.Emit(OpCodes.Ldarg, 5);
				il.Emit(OpCodes.Ldarg, 6);
				// Computes the call target: reads the 32-bit word at the object's address, adds
				// 0x84, and reads the 32-bit address stored there.
				il.Emit(OpCodes.Ldloc_0);
				il.Emit(OpCodes.Ldind_I4);
				il.Emit(OpCodes.Ldc_I4, 0x84);
				il.Emit(OpCodes.Add);
				il.Emit(OpCodes.Ldind_I4);
				// Calls that address with thiscall, passing the pointer as this, and returns its
				// byte result.
				il.EmitCalli(OpCodes.Calli, CallingConvention.ThisCall, typeof(byte), new Type[] { typeof(IntPtr), typeof(uint), typeof(uint), typeof(uint), typeof(uint), typeof(byte), typeof(byte) });

				il.Emit(OpCodes.Ret);

				_execSubCommand = (ExecSubCommandDelegate)dm.CreateDelegate(typeof(ExecSubCommandDelegate));
				ScriptManagerManaged.Trace("executeSubCommand() compiled");
			}
			return _execSubCommand(subCommandsWrapper, cmd, param1, param2, param3, param4, param5);
		}
		
		private delegate byte ExecSubCommandDelegate(RefTargetWrapper instance, uint cmd, uint param1, uint param2, uint param3, byte param4, byte param5);
		/// <summary>
		/// Null until the stub is first compiled; every call shares it.
		/// </summary>
		private static ExecSubCommandDelegate _execSubCommand = null;
	}
}
