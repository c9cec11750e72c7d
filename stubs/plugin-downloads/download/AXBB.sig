Stand-in for the AXBB plugin file AXBB.sig for Mach4 from the plugin download server: a placeholder, unlike the prepacked one.
