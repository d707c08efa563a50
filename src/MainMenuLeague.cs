/*
 * League tab of the main menu. Initialize connects the shared score board to callbacks that read
 * the active league from the league manager: end time, per-user scores, the own-user check and
 * placement prizes. It also creates the participation reward menu from the league participation
 * rewards. While the tab is enabled it listens for active league changes; each change, and each
 * showing of the tab, refreshes the board, the assigned and unassigned pivots, the qualification
 * texts, the league title and the reward menu. The tab also shows whether a scooter is the current
 * board.
 */
using System;
using UnityEngine;

public class MainMenuLeague : MonoBehaviour
{
    public MainMenuScoreBoardYes scoreBoard;
    public GameObject scooterSelected;
    public GameObject scooterNotSelected;
    public GameObject leagueNotAssignedYetPivot;
    public GameObject leagueAssignedPivot;
    public GameObject leagueIsAssignedPivot;
    public GameObject goldTitle;
    public GameObject silverTitle;
    public GameObject bronzeTitle;
    public GameObject juniorTitle;
    public GameObject leagueInfoPivot;
    public UILabel goldQualify;
    public UILabel silverQualify;
    public UILabel bronzeQualify;
    public Instantiator2 participationRewardMenuInstantiator;
    private ParticipationRewardMenu participationRewardMenu;
    private Game game;

    /// <summary>
    /// Raised by the equip scooter button; the owner of this tab adds the handlers.
    /// </summary>
    public event Action EquipButtonClicked;

    public void Initialize(Game game)
    {
        this.game = game;
        scoreBoard.Initialize(this.game);
        scoreBoard.EndTimerFunction = TimerFunction;
        scoreBoard.GetScoreFunction = GetScoreFunction;
        scoreBoard.GetPlacementFunction = GetPlacementFunction;
        scoreBoard.IsLocalUser = IsLocalUser;
        // The instance is fetched here and initialized with the league rewards before any UpdateUI
        // call from ActiveLeagueChanged reaches it.
        participationRewardMenuInstantiator.DisableAutomaticInstanceCreation = true;
        participationRewardMenu = participationRewardMenuInstantiator.GetInstanceAs<ParticipationRewardMenu>();
        participationRewardMenu.Initialize(game, game.Director.UserSettings.LeagueParticipationRewards);
    }

    private DateTime TimerFunction()
    {
        return game.Director.LeagueManager.ActiveLeague.UtcEndTime;
    }

    private CloudScore GetScoreFunction(CloudUser user)
    {
        return game.Director.LeagueManager.GetActiveLeagueScore(user.CloudId);
    }

    private bool IsLocalUser(CloudUser user)
    {
        // A user counts as local only while a valid league is active and that user's score in it
        // is the player's own; a user with no score returns false.
        if (!game.Director.LeagueManager.ActiveLeague.IsValid)
            return false;
        CloudScore cloudScore = game.Director.LeagueManager.GetActiveLeagueScore(user.CloudId);
        return cloudScore != null && game.Director.LeagueManager.IsOwnScore(cloudScore);
    }

    private CompetitionPlacementPrize GetPlacementFunction(int placement)
    {
        // Returns null when no league is active or when the league type has no prize entry.
        if (game.Director.LeagueManager.ActiveLeague == null)
            return null;
        LeagueManager.LeagueState activeLeague = game.Director.LeagueManager.ActiveLeague;
        var leagueType = (int)activeLeague.LeagueType;
        // The integer value of the league type indexes LeaguePrizes directly, so the enum order
        // must match the list order; for example, index 4 in a list of three entries gives null.
        CompetitionPrizes leaguePrize = leagueType >= 0 && leagueType < game.Director.ConfigurationManager.Config.LeaguePrizes.Count ? game.Director.ConfigurationManager.Config.LeaguePrizes[leagueType] : null;
        if (leaguePrize == null)
            return null;
        // The tier is picked by the number of scores in the league, and then the prize is picked
        // by placement within that tier.
        CompetitionPrizeTier prizeTier = leaguePrize.GetPrizeTier(activeLeague.Scores.Count);
        return prizeTier.GetPlacementPrize(placement);
    }

    private void OnEnable()
    {
        // Before Initialize the game is null, so no subscription is made.
        if (game == null)
            return;
        // Removing the handler first keeps exactly one subscription across repeated enables.
        game.Director.LeagueManager.ActiveLeagueChanged -= ActiveLeagueChanged;
        game.Director.LeagueManager.ActiveLeagueChanged += ActiveLeagueChanged;
    }

    private void OnDisable()
    {
        if (game == null)
            return;
        game.Director.LeagueManager.ActiveLeagueChanged -= ActiveLeagueChanged;
    }

    private void TabShown()
    {
        if (game == null)
            return;
        // Refreshes the league state on every showing, since changes that happen while the tab is
        // disabled are not received.
        ActiveLeagueChanged();
        switch (game.Director.UserSettings.Boards.Current.Definition.boardClass)
        {
            case BoardDefinition.BoardClass.Scooter:
                scooterSelected.SetActive(true);
                scooterNotSelected.SetActive(false);
                break;
            default:
                scooterSelected.SetActive(false);
                scooterNotSelected.SetActive(true);
                break;
        }
    }

    private void ActiveLeagueChanged()
    {
        // The score board is filled only for a valid league; otherwise it keeps its previous list.
        if (game.Director.LeagueManager.ActiveLeague.IsValid)
            scoreBoard.UpdateList(game.Director.LeagueManager.ActiveLeague.Users);
        leagueNotAssignedYetPivot.SetActive(!game.Director.LeagueManager.ActiveLeague.IsValid);
        leagueAssignedPivot.SetActive(game.Director.LeagueManager.ActiveLeague.IsValid);
        // This copies the state of the unassigned pivot set just above, so it is active exactly
        // when a valid league is active.
        leagueIsAssignedPivot.SetActive(!leagueNotAssignedYetPivot.activeSelf);
        // True when no valid league is active; only then is the info pivot with the qualification
        // scores shown.
        bool isValid = !game.Director.LeagueManager.ActiveLeague.IsValid;
        leagueInfoPivot.SetActive(isValid);
        if (isValid)
        {
            Configuration config = game.Director.ConfigurationManager.Config;
            // Each tier reads LeagueQualificationScores by index and falls back to 0, 2500 and
            // 5000 when the list is shorter; for example, a one-entry list shows its value for
            // bronze and 2500 and 5000 for silver and gold.
            bronzeQualify.text = string.Format(Language.Get("LEAGUE_POINTS_TO_QUAILIFY"), Language.FormatNumber(config.LeagueQualificationScores.Count >= 1 ? config.LeagueQualificationScores[0] : 0));
            silverQualify.text = string.Format(Language.Get("LEAGUE_POINTS_TO_QUAILIFY"), Language.FormatNumber(config.LeagueQualificationScores.Count >= 2 ? config.LeagueQualificationScores[1] : 2500));
            goldQualify.text = string.Format(Language.Get("LEAGUE_POINTS_TO_QUAILIFY"), Language.FormatNumber(config.LeagueQualificationScores.Count >= 3 ? config.LeagueQualificationScores[2] : 5000));

        }
        UpdateLeagueTitle();
        participationRewardMenu.UpdateUI(true);
    }

    private void EquipScooterClicked(UIEvent e)
    {
        if (EquipButtonClicked != null)
            EquipButtonClicked();
    }

    private void UpdateLeagueTitle()
    {
        // Exactly one title is shown, and any type not listed here falls back to the junior title.
        switch (game.Director.LeagueManager.ActiveLeague.LeagueType)
        {
            case LeagueManager.LeagueType.Gold:
                goldTitle.SetActive(true);
                silverTitle.SetActive(false);
                bronzeTitle.SetActive(false);
                juniorTitle.SetActive(false);
                break;
            case LeagueManager.LeagueType.Silver:
                goldTitle.SetActive(false);
                silverTitle.SetActive(true);
                bronzeTitle.SetActive(false);
                juniorTitle.SetActive(false);
                break;
            case LeagueManager.LeagueType.Bronze:
                goldTitle.SetActive(false);
                silverTitle.SetActive(false);
                bronzeTitle.SetActive(true);
                juniorTitle.SetActive(false);
                break;
            case LeagueManager.LeagueType.Junior:
                goldTitle.SetActive(false);
                silverTitle.SetActive(false);
                bronzeTitle.SetActive(false);
                juniorTitle.SetActive(true);
                break;
            default:
                goldTitle.SetActive(false);
                silverTitle.SetActive(false);
                bronzeTitle.SetActive(false);
                juniorTitle.SetActive(true);
                break;
        }
    }

    private void InfoButtonClicked(UIEvent e)
    {
        game.GameMenu.OverlayViews.PushView<LeagueInfoView>().Show();
    }
}
