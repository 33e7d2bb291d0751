# Tests and runs in stubs/game.
CS = mcs -r:System.Windows.Forms,System.Drawing,System.Web.Extensions -resource:res/background.png,background.png src/*.cs
GAME = cd stubs/game && LANDANEX_DOWNLOADS=file://$(CURDIR)/stubs/www

build:
	mkdir -p bin && $(CS) -t:winexe -out:bin/Melretra.exe
test: build
	$(CS) tests/*.cs -main:LandaNex.Tests -out:bin/Tests.exe
	$(GAME) xvfb-run -a mono ../../bin/Tests.exe
run: build
	$(GAME) mono ../../bin/Melretra.exe
