/*
 * Wraps the antenna models for an antenna settings view, holding the passed list itself rather
 * than a copy.
 */
using CalvoRo.Models;
using System.Collections.Generic;

namespace CalvoRo.ViewModels
{
    public class AntennaSettingsViewModel
    {
        public List<AntennaModel> Antennas { get; set; }

        public AntennaSettingsViewModel(List<AntennaModel> antennas)
        {
            Antennas = antennas;
        }
    }
}
