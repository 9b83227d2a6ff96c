// Stand-in for the in-game log viewer plug-in (Reporter) and the ArabicSupport text fixer; nothing is drawn here.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw() { }
}

namespace ArabicSupport
{
	public static class ArabicFixer { }
}
