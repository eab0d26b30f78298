/*
 * A disposable Xcode target type whose Dispose does nothing.
 */
using UnityEngine;

namespace UnityEditor.XCodeEditor
{
	public class XCTarget : System.IDisposable
	{
		public void Dispose()
		{
		}
	}
}
