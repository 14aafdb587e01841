/*
 * Represents one player in a networked game over .NET Remoting. Each instance holds a proxy to the
 * shared Server and is itself called back by it. A server broadcast calls CatchObject, which
 * raises ObjectRecived, whose handler forwards to DoAction to update the game panel or raise
 * events. The calls must come in this order: construction, then Subscribe, then a SelectTurn
 * broadcast, because only SelectTurn sets the turn holder that IsMyTurn reads.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using Sudoku.Model;
using static Sudoku.Model.Utils;

namespace Sudoku.Model.Multiplayer
{
    public class Client : MarshalByRefObject
    {
        private Server _server;
        private Guid _id;
        private int _scores = 0;
        private bool _isServer;
        private string _name;
        private TcpChannel _channel;


        public Client(String serwerMachine, bool isServer, string name)
        {
            _isServer = isServer;
            _name = name;
            _id = Guid.NewGuid();

            // Non-host clients open their own TCP channel so the server can call back into them.
            // Port 0 lets the system pick a free port. The Full filter level lets incoming calls
            // carry object references such as Client and MovingPiece arguments. The host skips
            // this and uses the channel already registered in its process.
            if(!_isServer)
            {
                BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
                serverProv.TypeFilterLevel = TypeFilterLevel.Full;

                Hashtable properties = new Hashtable();
                properties["name"] = "sudoku channel";
                properties["port"] = 0;

                _channel = new TcpChannel(properties, null, serverProv);
                ChannelServices.RegisterChannel(_channel);
            }

            ObjectRecived += new ActionObjectHandler(_client_ObjectRecived);
            _server =  (Server)Activator.GetObject(typeof(Server),
                string.Format("tcp://{0}:{1}/{2}",serwerMachine,Server.Port,
                                                Server.Name));
            Console.WriteLine("id klienta, to: " + _server.SerwerId);
            if(_server == null)
                MessageBox.Show("NIe udało sie połaczyc z serwerem");
        }

        private void _client_ObjectRecived(Actions action, Object obj)
        {
            DoAction(action, obj);
        }

        public event ClientHandler NewClientSubscribed;
        public event ObjectEventHandler CloseAllForStarting;

        /// <summary>
        /// "klient" przyjmuje wszystkie akcje w związku z zarzadzaniem rozgrywką
        /// </summary>
        public void DoAction(Actions action, object obj)
        {
            switch (action)
            {
                case Actions.NewClientSubscribed :                   
                    NewClientSubscribed(this, (Client)obj);
                    break;
                case Actions.StartSudoku :                   
                    CloseAllForStarting(this, obj);
                    break;
                case Actions.ChatMessage :
                    Utils.MainForm.GamePanel.ChatControl.AddTextToChat((string)obj);                        
                    break;
                case Actions.MovePiece :
                    // Every client receives the same MovePiece broadcast, so only the host
                    // advances the turn. If every client did, the turn would move on once per
                    // player for each move.
                    if(_isServer){
                        _server.GiveNextTurn();                      
                    }
                    MovingPiece piece = (MovingPiece)obj;
                    // Ids are compared rather than references because piece.Client is a remote
                    // proxy. The sender's own piece is not dropped again, but every client
                    // refreshes its scores table.
                    if(piece.Client.Id != Id)
                    {
                        Utils.MainForm.GamePanel.DropPiece(piece.Number, piece.Position, false, false);                        
                    }
                    Utils.MainForm.GamePanel.RefreshScoresTable();                    
                    break;
                
                case Actions.SelectTurn :
                    _clientTurn = (Client)obj;
                    Console.WriteLine("kolej gracza " + _clientTurn.Name + " a ja jestem " + Name);
                    Utils.MainForm.GamePanel.ShowNewTurn(_clientTurn.Name);
                    break;

                case Actions.Pass :
                    if(_isServer){
                        _server.GiveNextTurn();                      
                    }
                    break;

                case Actions.Whatever :
                    MessageBox.Show("Do klienta przyszlo: " + obj);
                    break;

            } 
        }

        /// <summary>
        /// The host shuts down the whole server. A regular client removes itself from the server's
        /// list, unregisters its callback channel and drops the proxy. In both cases Utils.Client
        /// is cleared afterwards.
        /// </summary>
        public void Disconnect()
        {
            if(IsServer)
            {
                Server.Disconnect();
            }
            else
            {
                _server.UnSubscribe(this);
                ChannelServices.UnregisterChannel(_channel);
                _server = null;
            }
            Utils.Client = null;
        }

        /// <summary>
        /// The server ignores subscriptions without any error once it stops accepting them, for
        /// example a fifth client after four have joined. The server's list is therefore checked
        /// afterwards, and IsWrongSubscribed records a missing entry.
        /// </summary>
        public void Subscribe()
        {
            _server.SubscribeClient(this);

            if(!isProperSubscribed())
            {
                _isWrongSubscribed = true;
            }
        }

        private bool _isWrongSubscribed = false;
        private bool isProperSubscribed()
        {
            bool subscribed = false;
            foreach(Client c in _server.Clients)
            {
                if(c.Id == _id)
                {
                    subscribed = true;
                }
            }
            return subscribed;
        }

        /// <summary>
        /// Sent as Actions.Whatever, which every client, this one included, shows in a message box.
        /// </summary>
        public void PassObjectToServer(Object obj)
        {
            _server.SendObjectToAll(Actions.Whatever, obj);            
        }

        public event ActionObjectHandler ObjectRecived;

        public void CatchObject(Actions action, Object obj)
        {
            if (ObjectRecived != null){

                ObjectRecived(action, obj);
            }
        }

        private Client _clientTurn;
        public Client ClientTurn
        {
            get { return _clientTurn; }
        }
        public void SendToAll(Actions action, Object obj)
        {
            Server.SendObjectToAll(action,obj);            
        }

        /// <summary>
        /// Compares Ids because the turn holder arrives as a proxy. Throws NullReferenceException
        /// before the first SelectTurn broadcast.
        /// </summary>
        public bool IsMyTurn
        {
            get { return _clientTurn.Id == Id; }
        }

        public Guid Id
        {
            get{ return _id; }
        }

        public string Name
        {
            get{ return _name; }
        }

        public Server Server
        {
            get{ return _server; }
        }

        public bool IsServer
        {
            get{ return _isServer; }
        }

        public int Scores
        {
            get{ return _scores; }
            set{ _scores = value; }
        }

        public bool IsWrongSubscribed
        {
            get{ return _isWrongSubscribed; }
        }

        // the client is called back by the server for the whole game
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
