/*
 * Tween target contract: TweenValue takes a float percentage, alongside duration, ignoreTimeScale,
 * ValidTarget and Finished.
 */
namespace UnityEngine.UI.Extensions.Tweens
{
	internal interface ITweenValue
	{
		void TweenValue(float floatPercentage);
		bool ignoreTimeScale { get;  }
		float duration { get; }
		bool ValidTarget();
		void Finished();
	}
}
