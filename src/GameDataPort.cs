/*
 * Fetches the shop goods list and the merit goods list from the server and keeps them for the rest
 * of the client. initTimer resets both done-flags and registers a timer. On each tick
 * GameDataRefresh resends whichever request has not yet produced a non-empty list, and once both
 * have, Dispose unregisters the timer. Replies arrive through action, which parses each list into
 * its ArrayListYK and sets the matching flag so later replies are ignored. GetUnion is a separate
 * one-shot request whose reply sets the player's union.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataPort:ActionListener,TimerListener
{
    private List<StoreGoodsIDMoney> oldstoreAllGoods = new List<StoreGoodsIDMoney>();

    private List<StoreGoodsIDMoney> oldmeritorallGoods = new List<StoreGoodsIDMoney>();

    private ArrayListYK storeAllGoods = new ArrayListYK(50);

    private ArrayListYK meritorallGoods = new ArrayListYK(50);

    /// <summary>
    /// Timer registered by initTimer; onTimer ignores any other event, and Dispose removes this
    /// one.
    /// </summary>
    private TimerEvent timeEvent;

    private static GameDataPort dataPort;
    
    private StoreGoodsIDMoney[] stores;

    /// <summary>
    /// buyMaxs[k] holds the purchase limit for the k-th entry of meritorallGoods, filled from the
    /// same merit reply.
    /// </summary>
    private int[] buyMaxs;

    private long fixTime = 1000;

    /// <summary>
    /// Set once the shop list (flag1) or merit list (flag2) has been parsed from a non-empty reply;
    /// they stop both the repeated requests and any re-parsing.
    /// </summary>
    private bool flag1;
    private bool flag2;

    public int[] BuyMaxs
    {
        get { return buyMaxs; }
    }

    /// <summary>
    /// Each read allocates a new array filled from storeAllGoods and also overwrites the shared
    /// stores field.
    /// </summary>
    public StoreGoodsIDMoney[] StoreAllGoods {
        get {
                stores = new StoreGoodsIDMoney[storeAllGoods.size()];
                storeAllGoods.toArray(stores);
                return stores; 
            }
    }

    public StoreGoodsIDMoney[] MeritorallGoods 
    {
        get {
                stores = new StoreGoodsIDMoney[meritorallGoods.size()];
                meritorallGoods.toArray(stores);
                return stores; }
    }
    /// <summary>
    /// Created lazily on first access and shared from then on.
    /// </summary>
    public static GameDataPort Instance 
    {
        get
        {
            if (dataPort == null)
            {
                dataPort = new GameDataPort();
            }
            return GameDataPort.dataPort;
        }
    }

    public void initTimer()
    {
        flag1 = false;
        flag2 = false;
        timeEvent = new TimerEvent(this, "datareferesh", fixTime);
        TimerCenter.timerCenter.addEvent(timeEvent);
    }

    public void GetUnion()
    {
        ByteBuffer data = new ByteBuffer();
        data.writeByte(UnionPortDef.GET_UNION);
        ActionEvent actionEvent = new ActionEvent(this, "GET_UNION");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, data, actionEvent);
    }

    public void onTimer(TimerEvent e)
    {
        if (e == timeEvent)
        {
            GameDataRefresh();
        }
    }

    private void GameDataRefresh()
    {
        if (!flag1)
        {
            GetStoreAllGoods();
        }

        if (!flag2)
        {
            applyMertiousBox();
        }

        // Both lists are loaded, so polling stops; Dispose only removes the timer and the lists
        // stay available.
        if (flag1 && flag2)
        {
            Dispose();
        }
    }

    public void applyMertiousBox()
    {
        ByteBuffer data = new ByteBuffer();
        data.writeByte(ShopPortDef.CITYPROP);
        ActionEvent actionEvent = new ActionEvent(this, "applybattlerank");
        DataAccessHandler.instance.access(TcpManager.connect, 1015, data, actionEvent);
    }

    private void GetStoreAllGoods()
    {
        ByteBuffer data = new ByteBuffer();
        data.writeByte(ShopPortDef.SHOW_LIST);
        ActionEvent actionEvent = new ActionEvent(this, "showStoreGoodsList");
        DataAccessHandler.instance.access(TcpManager.connect, 1015, data, actionEvent);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action ;
        if(action=="showStoreGoodsList")
		{
			if(actionEvent.isOK()) {
                WindowLoadingManager.CloseLoading();
                // A reply arriving after flag1 is set is dropped, so a late duplicate can't
                // replace the list.
                if (flag1) {return;}
				ByteBuffer data = (ByteBuffer) actionEvent.parameter;

				int listLen = data.readUnsignedShort();
				// An empty list leaves flag1 false, so the next tick asks again.
				if(listLen >0) {
                    storeAllGoods.clear();
				    // The counter steps by two, so a count of 6 reads three entries at i = 0, 2,
				    // 4, each an unsigned short id followed by an int price.
				    for(int i=0;i<listLen ;i +=2) {
				    	StoreGoodsIDMoney temp = new StoreGoodsIDMoney();
				    	temp.goodssId = data.readUnsignedShort();
				    	temp.goodsPrice = data.readInt();
                        storeAllGoods.add(temp);
				    }
                    stores = storeAllGoods.getArray() as StoreGoodsIDMoney[]; 
                    flag1 = true;
				}
			}
			else
			{
				// On failure flag1 stays false, so the next timer tick sends the request again.
				DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Buy Shop prop error ,error=" + e.Message, e);
			}
		}
        else if (action == "applybattlerank")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                // Same guard as the shop list: once flag2 is set, later replies change nothing.
                if (flag2) { return;}
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                int n = data.readUnsignedShort();
                buyMaxs = new int[n];
                if (n > 0)
                {
                    meritorallGoods.clear();
                    // Each entry reads limit, id and price in that order; with n = 4, two entries
                    // are read and their limits land in buyMaxs[0] and buyMaxs[1].
                    for (int i = 0; i < n; i+=2)
                    {
                        StoreGoodsIDMoney s = new StoreGoodsIDMoney();
                        buyMaxs[i / 2] = data.readUnsignedShort();
                        s.goodssId = (int)data.readUnsignedShort();
                        s.goodsPrice = data.readInt();
                        meritorallGoods.add(s);
                    }
                    flag2 = true;
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Show Rank Error ,Error=" + e.Message, e);
            }
        }
        else if (action == "GET_UNION")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                // A false flag means the reply carries no union and nothing changes.
                bool isGetUnion = data.readBoolean();
                if (isGetUnion)
                {
                    Union u = new Union();
                    u.bytesRead(data);
                    Player.self.getManorBases().setUnion(u,Player.self);
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Debug.Log(e.Message);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    /// <summary>
    /// Linear search by goods id through the shop list; returns 1 when the id isn't present, for
    /// example before the list has loaded.
    /// </summary>
    public int getSinglePrice(int sid)
    {
        for (int i = 0; i < StoreAllGoods.Length; i++)
        {
            if (sid == StoreAllGoods[i].goodssId)
            {
                return StoreAllGoods[i].goodsPrice;
            }
        }
        return 1;
    }

    public void Dispose()
    {
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }
}
