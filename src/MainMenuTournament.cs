/*
 * Tournament tab of the main menu. Initialize connects the shared score board to callbacks that
 * read the active tournament and the configured tournament prizes, creates the participation
 * reward menu and subscribes to Facebook login so the logged-in and logged-out pivots get toggled.
 * The board lists the player's cached friends plus the player, refreshed on active tournament
 * changes while the tab is enabled and on each showing. The tab also shows whether the current
 * board is a skateboard and can open a Facebook invite dialog for friends who don't use the app.
 */
using System;
using UnityEngine;

public class MainMenuTournament : MonoBehaviour
{
    public MainMenuScoreBoardYes scoreBoard;
    public GameObject loggedInPivot;
    public GameObject loggedOutPivot;
    public GameObject tournamentAvailable;
    public GameObject tournamentUnavailable;
    public Instantiator2 participationRewardMenuInstantiator;
    private ParticipationRewardMenu participationRewardMenu;
    private Game game;

    public event Action EquipButtonClicked;

    public void Initialize(Game game)
    {
        this.game = game;
        scoreBoard.Initialize(this.game);
        scoreBoard.EndTimerFunction = TimerFunction;
        scoreBoard.GetScoreFunction = GetScoreFunction;
        scoreBoard.GetPlacementFunction = GetPrizeFunction;
        scoreBoard.IsLocalUser = IsLocalUser;
        participationRewardMenuInstantiator.DisableAutomaticInstanceCreation = true;
        participationRewardMenu = participationRewardMenuInstantiator.GetInstanceAs<ParticipationRewardMenu>();
        participationRewardMenu.Initialize(game, game.Director.UserSettings.TournamentParticipationRewards);
        // Runs once right away so that the pivots match the current session state before any login
        // event arrives.
        game.Director.FacebookClient.FacebookLogin += LoggedIntoFacebook;
        this.LoggedIntoFacebook();
    }

    private DateTime TimerFunction()
    {
        return game.Director.TournamentManager.ActiveTournament.UtcEndTime;
    }

    private CloudScore GetScoreFunction(CloudUser user)
    {
        return game.Director.TournamentManager.GetActiveTournamentScore(user.CloudId);
    }

    private CompetitionPlacementPrize GetPrizeFunction(int index)
    {
        // The tier is chosen by how many scores the active tournament has, and then the prize for
        // the given placement is taken from that tier.
        CompetitionPrizeTier prizeTier = game.Director.ConfigurationManager.Config.TournamentPrizes.GetPrizeTier(game.Director.TournamentManager.ActiveTournament.Scores.Count);
        return prizeTier.GetPlacementPrize(index);
    }

    private bool IsLocalUser(CloudUser user)
    {
        // Compares by reference against the cached local user, which is the same object that
        // ActiveTournamentChanged adds to the list.
        return user == game.Director.CloudClient.CachedMe;
    }

    private void LoggedIntoFacebook()
    {
        loggedInPivot.SetActive(game.Director.FacebookClient.IsSessionValid);
        loggedOutPivot.SetActive(!game.Director.FacebookClient.IsSessionValid);
        participationRewardMenu.UpdateUI(true);
    }

    private void OnEnable()
    {
        if (game == null)
            return;
        // Removing the handler first keeps one subscription across repeated enables; before
        // Initialize nothing is subscribed.
        game.Director.TournamentManager.ActiveTournamentChanged -= ActiveTournamentChanged;
        game.Director.TournamentManager.ActiveTournamentChanged += ActiveTournamentChanged;
    }

    private void OnDisable()
    {
        if (game == null)
            return;
        game.Director.TournamentManager.ActiveTournamentChanged -= ActiveTournamentChanged;
    }

    private void TabShown()
    {
        if (game == null)
            return;
        LoggedIntoFacebook();
        ActiveTournamentChanged();
        switch (game.Director.UserSettings.Boards.Current.Definition.boardClass)
        {
            case BoardDefinition.BoardClass.Skateboard:
                tournamentAvailable.SetActive(true);
                tournamentUnavailable.SetActive(false);
                break;
            default:
                tournamentAvailable.SetActive(false);
                tournamentUnavailable.SetActive(true);
                break;
        }
    }

    private void ActiveTournamentChanged()
    {
        // Without a valid cloud user, the score board and the reward menu are left unchanged.
        if (!game.Director.CloudClient.HasValidUser)
            return;
        var users = new System.Collections.Generic.List<CloudUser>();
        // Friends may not be cached, but the player is always added, so the list holds at least
        // one user.
        if (game.Director.CloudClient.CachedFriends != null)
            users.AddRange(game.Director.CloudClient.CachedFriends);
        users.Add(game.Director.CloudClient.CachedMe);
        scoreBoard.UpdateList(users);
        participationRewardMenu.UpdateUI(true);
    }

    private void InviteFriendsClicked(UIEvent e)
    {
        FiberCtrl.Pool.Run(InviteFriends(), true);
    }

    private System.Collections.IEnumerator InviteFriends()
    {
        // An invite needs both a cloud user and a valid Facebook session; otherwise the coroutine
        // ends at once.
        if (!game.Director.CloudClient.HasValidUser || !game.Director.FacebookClient.IsSessionValid)
            yield break;
        // The sender's cloud and Facebook ids are serialized to JSON as the request data.
        var invite = new FacebookInviteRequestData(game.Director.CloudClient.CachedMe.CloudId, game.Director.CloudClient.CachedMe.FacebookId);
        yield return game.Director.FacebookClient.ShowDialogRequestCr(
            null,
            FacebookClient.AppRequestFilter.AppNonUsers,
            FacebookClient.AppRequestActionType.Send,
            Constants.FACEBOOK_INVITE_OBJECT_ID,
            Language.Get("INVITE_FRIENDS"),
            Language.Get("INVITE_BODY"),
            JsonSerializer.ObjectToHashtable(invite).toJson(),
            (object err) =>
            {
                if (err != null)
                {
                }
            }
        );
    }

    private void EquipSkateboardClicked(UIEvent e)
    {
        if (EquipButtonClicked != null)
            EquipButtonClicked();
    }
}
