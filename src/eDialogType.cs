/*
 * Looks of a story dialogue (TaskMediator).
 */
public enum eDialogType
{
	Normal = 0,
	BlackDialog = 1,
	PlotWithoutDialog = 2,
	PlotWithBg = 3,
}
