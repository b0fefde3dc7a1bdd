using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evacuation
{
	/// <summary>
	/// struct to hold preset details about tiggered events corresponding by time.
	/// </summary>
	public struct TriggeredEventInfo
	{
		/// <summary>
		/// As a struct, assigning or passing it copies both fields independently.
		/// </summary>
		public GameState.TriggerType type;
		public int detail;

		public TriggeredEventInfo(GameState.TriggerType passedType, int passedDetail)
		{
			type = passedType;
			detail = passedDetail;
		}
	}
}
