/*
 * Holds one tag's merged read data as ReaderModel keeps it, keyed by EPC, and raises
 * PropertyChanged only for RSSI, READER, COUNT and SeenTime, which ReaderModel updates on each
 * repeat read; the other properties change silently.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace CalvoRo.Models;

public class TagModel : INotifyPropertyChanged
{
    public string EPC { get; set; }

    private int _rssi;

    public int RSSI
    {
        get => _rssi;
        set
        {
            _rssi = value;
            OnPropertyChanged(nameof(RSSI));
        }
    }

    public ushort ANTENNA { get; set; }

    private string _reader;

    public string READER
    {
        get => _reader;
        set
        {
            _reader = value;
            OnPropertyChanged(nameof(READER));
        }
    }

    private int _count;

    public int COUNT
    {
        get => _count;
        set
        {
            _count = value;
            OnPropertyChanged(nameof(COUNT));
        }
    }

    /// <summary>
    /// ReaderModel leaves IsPosted, IsPostable and PostedDate at their defaults, so PostedDate
    /// stays null until something else sets it.
    /// </summary>
    public bool IsPosted { get; set; }
    public bool IsPostable { get; set; }
    private DateTime _seenTime;

    public DateTime SeenTime
    {
        get => _seenTime;
        set
        {
            _seenTime = value;
            OnPropertyChanged(nameof(SeenTime));
        }
    }

    public string STATION { get; set; }

    public DateTime? PostedDate { get; set; }
    /// <summary>
    /// FirstSeen is set once when ReaderModel creates the entry, while SeenTime moves on with each
    /// later read.
    /// </summary>
    public DateTime FirstSeen { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}
