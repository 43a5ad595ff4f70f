/*
 * Groups readers under a named station; replacing ReaderList raises PropertyChanged, but adding or
 * removing readers in the existing list does not, and StationName, Description and IsActive raise
 * nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace CalvoRo.Models;

public class RfidStationModel: INotifyPropertyChanged
{
    /// <summary>
    /// Starts as an empty list, so ReaderList is non-null until a caller assigns null.
    /// </summary>
    private List<ReaderModel> _readerList = new List<ReaderModel>();
    
    public  RfidStationModel()
    {
    }

    public string StationName { get; set; }
    public string Description { get; set; }
    public bool IsActive { get; set; }
    public List<ReaderModel> ReaderList
    {
        get => _readerList;
        set
        {
            _readerList = value;
            OnPropertyChanged(nameof(ReaderList));
        }
    }
    
    
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
}
