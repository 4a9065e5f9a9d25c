/*
 * Holds one achievement's text, state flags and step progress in public fields, and formats them
 * all into a single line.
 */
namespace GooglePlayGames.BasicApi
{
		public class Achievement
		{
				/// <summary>
				/// The string fields start as empty strings rather than null.
				/// </summary>
				public string Id = string.Empty;

				public string Description = string.Empty;

				public string Name = string.Empty;

				public bool IsIncremental;

				public bool IsRevealed;

				public bool IsUnlocked;

				public int CurrentSteps;

				public int TotalSteps;

				public override string ToString ()
				{
						// The type reads INCREMENTAL only when IsIncremental is true, otherwise
						// STANDARD; CurrentSteps 3 with TotalSteps 10 prints as steps=3/10.
						return string
								.Format (
						"[Achievement] id={0}, name={1}, desc={2}, type={3},  revealed={4}, unlocked={5}, steps={6}/{7}",
						new object[] {
								this.Id,
								this.Name,
								this.Description,
								(!this.IsIncremental) ? "STANDARD" : "INCREMENTAL",
								this.IsRevealed,
								this.IsUnlocked,
								this.CurrentSteps,
								this.TotalSteps
						});
				}
		}
}
