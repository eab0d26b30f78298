/*
 * A disposable Xcode source-file type whose Dispose does nothing.
 */
using UnityEngine;

namespace UnityEditor.XCodeEditor
{
	public class XCSourceFile : System.IDisposable
	{
		public void Dispose()
		{
        }
	}
}
