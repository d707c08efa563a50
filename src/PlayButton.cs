/*
 * Play control that switches between tournament and league mode by the class of the current board.
 * A skateboard enables the tournament animator and any other board enables the league one, on
 * every board change and on Refresh. The mode buttons play directly when the current board fits
 * the chosen mode; otherwise they open the equip view and, if the player chooses equip there,
 * raise the event that asks for the needed board.
 */
using UnityEngine;
using System;

public class PlayButton : MonoBehaviour
{
    private Game game;
    public TransformAnimator tournamentMode;
    public TransformAnimator leagueMode;

    public event Action PlayClicked;
    public event Action ScooterMustBeEquipped;
    public event Action SkateboardMustBeEquipped;

    public void Initialize(Game game)
    {
        this.game = game;
        // Keeps the mode in step with board changes; Refresh applies the mode once without a
        // change.
        game.Director.UserSettings.Boards.OnCurrentChanged += BoardChanged;
    }

    public void Refresh()
    {
        BoardChanged();
    }

    private void Play(UIEvent e)
    {
        if (PlayClicked != null)
            PlayClicked();
    }

    private void BoardChanged()
    {
        ChangeMode(game.Director.UserSettings.Boards.Current.Definition.boardClass == BoardDefinition.BoardClass.Skateboard);
    }

    private void ChangeMode(bool tournamentModeActive)
    {
        tournamentMode.enabled = tournamentModeActive;
        leagueMode.enabled = !tournamentModeActive;
    }

    private void LeagueButtonClicked(UIEvent e)
    {
        TryPlay(false);
    }

    private void TournamentButtonClicked(UIEvent e)
    {
        TryPlay(true);
    }

    private void TryPlay(bool playTournament)
    {
        var active = game.Director.UserSettings.Boards.Current.Definition;
        // Check if we are trying to play with another mode than the currently active.
        bool playingWithWantedBoard = active.boardClass == BoardDefinition.BoardClass.Skateboard;
        // A tournament needs a skateboard and a league needs any other board; for example,
        // choosing league while on a skateboard leads to the equip view.
        if (playTournament == playingWithWantedBoard)
        {
            if (PlayClicked != null)
                PlayClicked();
        }
        else
        {
            var view = game.GameMenu.OverlayViews.PushView<EquipView>();
            view.Show(playTournament ? EquipView.GameMode.Tournament : EquipView.GameMode.League, () =>
            {
                // Exit code 0 is the equip choice; closing the view raises nothing.
                if (view.ExitCode == 0)
                {
                    if (playTournament)
                    {
                        if (SkateboardMustBeEquipped != null)
                            SkateboardMustBeEquipped();
                    }
                    else
                    {
                        if (ScooterMustBeEquipped != null)
                            ScooterMustBeEquipped();
                    }
                }
            });
        }
    }
}
