/*
 * Base class for modal dialogs with left, centre and right commands. HandleKey turns raw key codes
 * into CCanvas key flags. Update runs a command when its flag is held or isPointerReleasedOn reports
 * it. Paint resets drawing to the full screen and hands the three commands to FrameDrawer.
 * Subclasses paint and update their own content first, then call these base methods last.
 */
using Calvalor;
using lib;
using main;
using screen;
namespace model
{
	public abstract class Dialog
	{
		public Command LeftCommand;
		public Command CenterCommand;
		public Command RightCommand;
		public virtual void Paint(lib.mGraphics g)
		{
			// Undoes any current translation so that drawing starts at the origin.
			g.translate(-g.TranslateX, -g.TranslateY);
			g.setClip(0, 0, main.CCanvas.width, main.CCanvas.height);
			Calvalor.FrameDrawer.paintCommandBar(g);
			Calvalor.FrameDrawer.paintCommands(g, this.LeftCommand, this.CenterCommand, this.RightCommand);
		}
		public virtual void HandleKey(int keyCode)
		{
			// Two key codes map to each slot: -39/-2 to 8, -38/-1 to 2, -22/-7 to 13, -21/-6 to
			// 12, and -5/10 to 5. Slots 5, 12 and 13 fire the centre, left and right commands in
			// Update; slots 2 and 8 are read by subclasses.
			switch (keyCode)
			{
			case -39:
			case -2:
				CCanvas.keyPressed[8] = true;
				CCanvas.keyHold[8] = true;
				break;
			case -38:
			case -1:
				CCanvas.keyPressed[2] = true;
				CCanvas.keyHold[2] = true;
				break;
			case -22:
			case -7:
				CCanvas.keyPressed[13] = true;
				CCanvas.keyHold[13] = true;
				break;
			case -21:
			case -6:
				CCanvas.keyPressed[12] = true;
				CCanvas.keyHold[12] = true;
				break;
			case -5:
			case 10:
				CCanvas.keyPressed[5] = true;
				CCanvas.keyHold[5] = true;
				break;
			}
		}
		public virtual void Update()
		{
			// The centre command is checked first, then left, then right. The key flag and the
			// pointer state are cleared before the command runs; otherwise the same press would
			// fire it again on the next Update.
			if (this.CenterCommand != null && (CCanvas.keyHold[5] || CScreen.isPointerReleasedOn(this.CenterCommand)))
			{
				CCanvas.keyHold[5] = false;
				CCanvas.isPointerClick = false;
				CScreen.selectedIndex = -1;
				CCanvas.isPointerJustRelease = false;
				if (this.CenterCommand != null)
				{
					Music.play(1, 10f);
					this.CenterCommand.perform();
				}
				CScreen.selectedIndex = -1;
			}
			if (this.LeftCommand != null && (CCanvas.keyHold[12] || CScreen.isPointerReleasedOn(this.LeftCommand)))
			{
				CCanvas.keyHold[12] = false;
				CCanvas.isPointerClick = false;
				CScreen.selectedIndex = -1;
				CCanvas.isPointerJustRelease = false;
				if (this.LeftCommand != null)
				{
					Music.play(1, 10f);
					this.LeftCommand.perform();
				}
				CScreen.selectedIndex = -1;
			}
			if (this.RightCommand != null && (CCanvas.keyHold[13] || CScreen.isPointerReleasedOn(this.RightCommand)))
			{
				CCanvas.keyHold[13] = false;
				CCanvas.isPointerClick = false;
				CCanvas.isPointerJustRelease = false;
				CScreen.selectedIndex = -1;
				if (this.RightCommand != null)
				{
					Music.play(1, 10f);
					this.RightCommand.perform();
				}
				CScreen.selectedIndex = -1;
			}
			CCanvas.clearKeyPressed();
			CCanvas.clearKeyHold();
		}
	}
}
