/*
 * Runs the game host as one remoted singleton that all clients share. It keeps the synchronized
 * list of subscribed clients, broadcasts actions by calling CatchObject on each one, and rotates
 * the turn. RegisterServer must run in the host process before clients connect. After players
 * subscribe, DrawTurn picks a random index, and GiveNextTurn moves on from it and announces the
 * new turn holder.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Collections;
using Sudoku.Model;

namespace Sudoku.Model.Multiplayer
{
    public class Server : System.MarshalByRefObject // : numer portu gdzie serwer nasłuchuje żądań klientów
    {                                               // oraz nazwa pod jaką jest zarejestrowany.
        public static string Name = "testowy";
        public static int Port = 45612;

        private ArrayList _clients;
        private static TcpChannel _channel;
        private int _currentPlayerPosition;
        private bool _allowSubscribe = true;

        public bool AllowSubscribe
        {
            get{ return _allowSubscribe; }
            set{ _allowSubscribe = value; }
        }

        public Server() // maszynę sieciową nie musi znać server, tylko klient !!!
        {
            Reset();
        }
        public void Reset()
        {
            _clients = ArrayList.Synchronized(new ArrayList()); // called on the pool threads of remoting
        }

        /// <summary>
        /// Once the fourth client is added, further calls are ignored without any error. The new
        /// client also receives its own NewClientSubscribed broadcast.
        /// </summary>
        public void SubscribeClient(Client client)
        {
            if(_allowSubscribe)
            {                
                _clients.Add(client);
                if(_clients.Count == 4)
                {
                    _allowSubscribe = false;
                }
                SendObjectToAll(Actions.NewClientSubscribed, client);
            }
        }

        /// <summary>
        /// Matches by Id because each caller's Client is a different proxy. Removing a client does
        /// not reopen subscriptions that were closed by the fourth join.
        /// </summary>
        public void UnSubscribe(Client client)
        {
            for(int i=0; i < _clients.Count; i++)
            {
                if(client.Id == ((Client)_clients[i]).Id)
                {
                    _clients.RemoveAt(i);
                    return;
                }
            }            
        }

        public void SendObjectToAll(Actions action, object obj)
        {
            object[] clients = _clients.ToArray(); // the list may change while the calls go out
            // Each CatchObject is an ordinary remote call, so clients are called one after
            // another, from last to first. An exception from any of them stops the broadcast at
            // that point.
            for(int i=clients.Length-1; i >= 0; i--)
            {
                Client c = (Client)clients[i];
                c.CatchObject(action, obj);
            }
        }

        public static void RegisterServer()
        {
            BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
            serverProv.TypeFilterLevel = TypeFilterLevel.Full;

            Hashtable properties = new Hashtable();
            properties["name"] = "sudoku channel";
            properties["port"] = Server.Port;

            // The channel is static and is created only once, so a later call registers the same
            // channel object again.
            if(_channel == null)
            {
                _channel = new TcpChannel(properties, null, serverProv);
            }

            ChannelServices.RegisterChannel(_channel);
            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(Sudoku.Model.Multiplayer.Server),Server.Name, WellKnownObjectMode.Singleton);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        // one way: the call closes the very channel that it came on
        [System.Runtime.Remoting.Messaging.OneWay]
        public void Disconnect()
        {
            ChannelServices.UnregisterChannel(_channel);
            System.Runtime.Remoting.RemotingServices.Disconnect(this);
        }

        public void DrawTurn()
        {
            Random rand = new Random();
            // Only stores the index and broadcasts nothing; the next GiveNextTurn announces the
            // client after it. With three clients and 2 drawn, that call gives (2 + 1) % 3 = 0.
            _currentPlayerPosition = rand.Next(0, Clients.Count);
        }

        /// <summary>
        /// Needs at least one client, because an empty list makes the modulo divide by zero.
        /// </summary>
        public void GiveNextTurn()
        {
            _currentPlayerPosition++;
            _currentPlayerPosition%=Clients.Count;
            SendObjectToAll(Actions.SelectTurn, Clients[ _currentPlayerPosition]);
        }

        private Guid _serwerId = Guid.NewGuid();
        public ArrayList Clients
        {
            get{ return _clients; }
        }

        public Guid SerwerId
        {
            get{ return _serwerId; }
        }

    }
}
