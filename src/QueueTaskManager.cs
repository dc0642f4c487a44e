/*
 * Runs a per-second poll over the local player's queues and turns finished work into server flush
 * requests. On each timer tick, countQueue checks the build queue and every building in the three
 * building groups. Each one that reports finished work is marked as busy, and a request is sent
 * through DataAccessHandler. action receives the reply under the same action name. It applies the
 * results, reloads the queue from the reply, clears the busy mark whether or not the call
 * succeeded, notifies listeners with a change code, and then runs BuildManager.update. init must
 * run before any tick reaches countQueue. Dispose stops the timer and drops the listeners, while
 * DisposeClear stops only the timer.
 */
using UnityEngine;

/// <remarks>
/// 目前暂时没有提供超时检测，程序无反应则表示服务器通讯异常，客户端与服务器达成一致
/// 服务器应该做超时控制，即使超时解除数据访问
/// </remarks>
public class QueueTaskManager : ActionListener, TimerListener
{
    /// <summary>
    /// Change codes passed to listeners from action, one for each kind of reply.
    /// </summary>
    public static readonly int TECHNOLOGY_CHANGED = 1;

    public static readonly int ALTAR_CHANGED = 2;

    public static readonly int BARRACK_CHANGE = 3;

    public static readonly int BUILD_CHANGE = 4;

    public static readonly int TRAINCAMP_CHANGE = 5;

    private QueueTaskManager()
    {
    }

    /// <summary>
    /// Eagerly created singleton; the private constructor stops other instances.
    /// </summary>
    private static QueueTaskManager _queueTaskManager = new QueueTaskManager();

    /// <summary>
    /// Static, so every listener is shared. Dispose empties this list, and DisposeClear leaves it
    /// intact.
    /// </summary>
    public static ChangeListenerList listenerList = new ChangeListenerList();
    public static void addChangeListener(ChangeListener listener)
    {
        listenerList.addListener(listener);
    }

    public static void removeChangeListener(ChangeListener listener)
    {
        listenerList.removeListener(listener);
    }
    public static void clearListener()
    {
        listenerList.removeListeners();
    }

    private TimerEvent timeEvent;

    /// <summary>
    /// True while a build-queue flush request is waiting for its reply. countQueue skips the
    /// build-queue check while it is set, and action clears it when the reply arrives.
    /// </summary>
    private bool buildQueueIsAccess;

    public void setBuildQueueIsAccess(bool use)
    {
        buildQueueIsAccess = use;
    }

    //事件触发
    public void init()
    {
        // onTimer compares against this exact event object, so only this registration triggers
        // countQueue.
        timeEvent = new TimerEvent(this, "check", 1000);
        TimerCenter.timerCenter.addEvent(timeEvent);
        buildQueueIsAccess = false;
    }

    public void Dispose()
    {
        TimerCenter.timerCenter.removeEvent(timeEvent);
        clearListener();
    }

    public void DisposeClear() 
    {
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }

    public static QueueTaskManager queueTaskManager
    {
        get
        {
            return _queueTaskManager;
        }
    }

    public void onTimer(TimerEvent e)
    {
        // Reference comparison: other TimerEvents delivered to this listener are ignored.
        if (e == timeEvent)
        {
            countQueue();
        }
    }

    public void countQueue()
    {
        // Nothing is polled until a player and its manor exist.
        if (Player.self == null)
        {
            return;
        }
        Player player = Player.self;
        ManorBases manorBases = Player.self.getManorBases();
        if (manorBases == null)
        {
            return;
        }
        int time = TimeKit.getSecondTime();
        bool queueFlush = false;
        // The flag is set before the request goes out, so the next tick does not send a second
        // build-queue flush while the first is pending.
        if (!buildQueueIsAccess)
        {
            queueFlush = manorBases.getBuildQueue().checkHarvest(time, manorBases, player);
            if (queueFlush)
            {
                setBuildQueueIsAccess(true);
                // The request body is only the flush code byte. The reply comes back to action as
                // "flushBuildQueue".
                ByteBuffer buffer = new ByteBuffer();
                buffer.writeByte(QueueAccessPortDef.FLUSH_BUILD_QUEUE);
                ActionEvent actionEvent = new ActionEvent(this, "flushBuildQueue");
                DataAccessHandler.instance.access(TcpManager.connect, 1009, buffer, actionEvent);
            }
        }

        // The three groups are scanned the same way. Empty slots and buildings already marked busy
        // are skipped, and the array index is sent as typeIndex so the reply can be matched to the
        // building.
        Build[] builds = manorBases.getFunctionBuilds();
        for (int i = 0; i < builds.Length; i++)
        {
            if (builds[i] != null)
            {
                if (builds[i].getIsAccess() == true)
                {
                    continue;
                }
                queueFlush = builds[i].checkHarvest(time, manorBases, player);
                //如果队列完成则刷新建造新
                if (queueFlush)
                {
                    buildFlush(builds[i], Build.FUNCTIONBUILD_TYPE, i);
                }
            }
        }
        builds = manorBases.getResourceVariableBuilds();
        for (int j = 0; j < builds.Length; j++)
        {
            if (builds[j] != null)
            {
                if (builds[j].getIsAccess() == true)
                {
                    continue;
                }
                queueFlush = builds[j].checkHarvest(time, manorBases, player);
                if (queueFlush)
                {
                    buildFlush(builds[j], Build.RESOURCEVARIABLEBUILD_TYPE, j);
                }
            }
        }
        builds = manorBases.getResourceFixedBuilds();
        for (int j = 0; j < builds.Length; j++)
        {
            if (builds[j] != null)
            {
                if (builds[j].getIsAccess() == true)
                {
                    continue;
                }
                queueFlush = builds[j].checkHarvest(time, manorBases, player);
                if (queueFlush)
                {
                    buildFlush(builds[j], Build.RESOURCEFIXEDBUILD_TYPE, j);
                }
            }
        }
    }

    /// <summary>
    /// The building is marked busy before the type checks. For the four building kinds handled, the
    /// body is the flush code, buildType and typeIndex as bytes, and setTemp attaches the building
    /// so the reply handler can clear its flag.
    /// </summary>
    public void buildFlush(Build build, int buildType, int typeIndex)
    {
        build.setIsAccess(true);
        if (build is Altar)
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.writeByte(QueueAccessPortDef.FLUSH_MANA_QUEUE);
            buffer.writeByte(buildType);
            buffer.writeByte(typeIndex);
            ActionEvent actionEvent = new ActionEvent(this, "flushAltarQueue");
            actionEvent.setTemp(build);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, buffer, actionEvent);
        }
        else if (build is TechnologyBuild)
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.writeByte(QueueAccessPortDef.FLUSH_TECHNOLOGY_QUEUE);
            buffer.writeByte(buildType);
            buffer.writeByte(typeIndex);
            ActionEvent actionEvent = new ActionEvent(this, "flushTechnologyQueue");
            actionEvent.setTemp(build);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, buffer, actionEvent);
        }
        else if (build is Barracks)
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.writeByte(QueueAccessPortDef.FLUSH_BARRACKS_QUEUE);
            buffer.writeByte(buildType);
            buffer.writeByte(typeIndex);
            ActionEvent actionEvent = new ActionEvent(this, "flushBarracksQueue");
            actionEvent.setTemp(build);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, buffer, actionEvent);
        }
        else if (build is TrainingCamp)
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.writeByte(QueueAccessPortDef.FLUSH_TRAINCAMP_QUEUE);
            buffer.writeByte(buildType);
            buffer.writeByte(typeIndex);
            ActionEvent actionEvent = new ActionEvent(this, "flushTrainingCampQueue");
            actionEvent.setTemp(build);
            DataAccessHandler.instance.access(TcpManager.connect, 1009, buffer, actionEvent);
        }
    }

    public void action(ActionEvent actionEvent)
    {
        // These names must match the action names given to the ActionEvents in countQueue and
        // buildFlush.
        string action = (string)actionEvent.action;
        if (action == "flushBuildQueue")
        {
            // Cleared before checking the outcome, so a failed flush is tried again on a later
            // tick.
            setBuildQueueIsAccess(false);
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Reply layout: a count of upgraded buildings, each as sid, type and index. A
                // building is upgraded only if that slot still holds the same sid. Next comes a
                // count of new buildings in the same shape, each made from its sid and placed at
                // its type and index. The queue state follows last.
                int updateBuildCount = data.readUnsignedByte();
                for (int i = 0; i < updateBuildCount; i++)
                {
                    int sid = data.readUnsignedShort();
                    int buildType = data.readUnsignedByte();
                    int typeIndex = data.readUnsignedByte();
                    Build build = Player.self.getManorBases().getBuild(buildType, typeIndex);
                    if (build != null && build.getSid() == sid)
                    {
                        build.upLevel();
                    }
                }
                updateBuildCount = data.readUnsignedByte();
                for (int i = 0; i < updateBuildCount; i++)
                {
                    int sid = data.readUnsignedShort();
                    int buildType = data.readUnsignedByte();
                    int typeIndex = data.readUnsignedByte();
                    Build build = (Build)Build.factory.newSample(sid);
                    Player.self.getManorBases().addBuild(buildType, typeIndex, build);
                }
                // The queue state sits after both lists, so both loops must read fully before this
                // call.
                Player.self.getManorBases().getBuildQueue().bytesRead(data);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Create or LevelUp Build flush task error,message=" + e.Message, e);
            }
            // Listeners are notified after success and after failure alike.
            listenerList.change(this, BUILD_CHANGE);
        }
        else if (action == "flushAltarQueue")
        {
            Altar build = actionEvent.getTemp() as Altar;
            build.setIsAccess(false);
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Altar reply: a count, then one id per item. Each id becomes a MagicBook added to
                // the player's bundle, and the altar's queue state follows.
                int count = data.readUnsignedByte();
                for (int t = 0; t < count; t++)
                {
                    int instanceId = data.readUnsignedShort();
                    MagicBook prop = (MagicBook)Prop.factory.newSample(instanceId);
                    Player.self.getBundle().incrProp(prop);
                }
                build.getQueue().bytesRead(data);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Altar build flush task error,message=" + e.Message, e);
            }
            listenerList.change(this, ALTAR_CHANGED);
        }
        else if (action == "flushTechnologyQueue")
        {
            TechnologyBuild build = actionEvent.getTemp() as TechnologyBuild;
            build.setIsAccess(false);
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Technology reply: a count of effect sids. An existing effect goes up one level,
                // for example from 2 to 3. An unknown sid is built from the factory instead, and
                // either way it is passed to addEffect. After the list come the full effects
                // block, the soldiers and then the queue, and this order must be kept.
                int count = data.readUnsignedByte();
                ManorBases bases = Player.self.getManorBases();
                for (int t = 0; t < count; t++)
                {
                    int effectSid = data.readUnsignedShort();
                    ChangeAttributeEffect effect = bases.getEffect(effectSid);
                    if (effect != null)
                    {
                        effect.setLevel(effect.getLevel() + 1);
                    }
                    else
                    {
                        effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(effectSid);
                    }
                    bases.addEffect(effect);
                }
                bases.bytesReadEffects(data);
                bases.bytesReadSoldiers(data);
                build.getQueue().bytesRead(data);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("TechnologyBuild build flush task error,message=" + e.Message, e);
            }
            listenerList.change(this, TECHNOLOGY_CHANGED);
        }
        else if (action == "flushBarracksQueue")
        {
            Barracks barracks = actionEvent.getTemp() as Barracks;
            barracks.setIsAccess(false);
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                ManorBases bases = Player.self.getManorBases();
                // Barracks reply: soldiers, then the barracks queue. The training camp branch
                // below reads the same layout.
                bases.bytesReadSoldiers(data);
                barracks.getQueue().bytesRead(data);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Barracks build flush task error,message=" + e.Message, e);
            }
            listenerList.change(this, BARRACK_CHANGE);
        }
        else if (action == "flushTrainingCampQueue")
        {
            TrainingCamp trainCamp = actionEvent.getTemp() as TrainingCamp;
            trainCamp.setIsAccess(false);
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                ManorBases bases = Player.self.getManorBases();
                bases.bytesReadSoldiers(data);
                trainCamp.getQueue().bytesRead(data);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("TrainCamp build flush task error,message=" + e.Message, e);
            }
            listenerList.change(this, TRAINCAMP_CHANGE);
        }
        // Runs after every reply, including one whose action name matches no branch.
        BuildManager.instance.update();
    }
}
