/*
 * Declares the Windows Script Host shortcut COM interface, with description, icon location and
 * target path properties, and Save to write the shortcut.
 */
namespace IWshRuntimeLibrary {

	using System.Reflection;
	using System.Runtime.InteropServices;

	using System;
	[ComImport, DefaultMember("FullName"), Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
	public interface IWshShortcut
	{

		[DispId(0x3e9)]
		string Description { get; set; }
		[DispId(0x3eb)]
		string IconLocation { get; set; }
		[DispId(0x3ed)]
		string TargetPath { get; set; }
		[DispId(0x7d1)]
		void Save();
	}
}
