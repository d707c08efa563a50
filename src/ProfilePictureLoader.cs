/*
 * Shows a user's Facebook portrait. It displays the default picture and a progress indicator while
 * loading, then shows the texture, or keeps the default on an error or a null texture.
 */
using UnityEngine;

public class ProfilePictureLoader : MonoBehaviour
{
    public GameObject progressIndicator;
    public TextureQuad profilePicture;
    public GameObject defaultPicture;

    private CloudUser latestUser;

    public void UpdateUI(FacebookClient facebookClient, CloudUser user)
    {
        // Remembers the newest request. If UpdateUI runs for user A and then B, A's late callback
        // returns early, and B's callback clears the indicator.
        latestUser = user;

        profilePicture.gameObject.SetActive(false);
        defaultPicture.SetActive(true);

        progressIndicator.SetActive(true);
        FiberCtrl.Pool.Run(facebookClient.LoadPortrait(user.FacebookId, (error, texture) =>
        {
            // Means that the parameters have changed while loading the resource.
            if (latestUser != user)
                return;

            if (error == null && texture != null)
            {
                profilePicture.gameObject.SetActive(true);
                defaultPicture.SetActive(false);
                profilePicture.SetTexture(texture);
            }
            else
            {
                profilePicture.gameObject.SetActive(false);
                defaultPicture.SetActive(true);
            }

            progressIndicator.SetActive(false);
        }), true);
    }
}
