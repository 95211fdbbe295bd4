using System.Collections.Generic;
using UnityEngine;

// holds the account/rank SDK and its log sender; server replies arrive on the next frame, as over the network
public class AldeniaManager : MonoBehaviour
{
    public static AldeniaManager instance;
    public AldeniaServer server;
    public AldeniaSDK aldeniaSDK;
    public AldeniaLogSender logSender;
    List<System.Action> replies = new List<System.Action>();

    void Awake()
    {
        instance = this;
        server = new AldeniaServer();
        aldeniaSDK = new AldeniaSDK(server);
        logSender = new AldeniaLogSender(server);
    }

    public void Reply(System.Action reply)
    {
        replies.Add(reply);
    }

    void Update()
    {
        List<System.Action> due = replies;
        replies = new List<System.Action>();
        foreach (System.Action reply in due) reply();
    }
}
